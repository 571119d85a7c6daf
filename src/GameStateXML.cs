/*
 * Static helpers turn an object into an XML string and back through XmlSerializer, using UTF-8
 * bytes in between. They also save that text to a file under Application.dataPath and read it
 * back. The type is looked up by name with Type.GetType, so typeName must resolve through that
 * lookup.
 */
using System;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

public class GameStateXML : MonoBehaviour {
	
	public static string UTF8ByteArrayToString(byte[] characters) {
		
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return constructedString;
	}
	 
	public static byte[] StringToUTF8ByteArray(string pXmlString) {
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}
	 
	public static string SerializeObject(object pObject, string typeName) {
		Type myType = Type.GetType(typeName);
	 
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(myType);
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		// The writer's base stream is the memory stream it was built on, and its bytes are decoded
		// back into a string as UTF-8.
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}
	
	public static object DeserializeObject(string pXmlizedString, string typeName) {
		Type myType = Type.GetType(typeName);
	 
		XmlSerializer xs = new XmlSerializer(myType);
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlReaderSettings settings = new XmlReaderSettings();
		// With no resolver, the reader fetches no external DTD or entity that the XML names.
		settings.XmlResolver = null;
		XmlReader reader = XmlReader.Create(memoryStream, settings);
		return xs.Deserialize(reader);
	}
	
	public static void CreateXML(string _FileName, string _data){
		string path= Application.dataPath;
		StreamWriter writer;
		// The file sits inside Application.dataPath. Any existing file is deleted and rewritten.
		FileInfo t = new FileInfo(Path.Combine(path, _FileName));
		if(!t.Exists){
			writer = t.CreateText();
		}else{
			t.Delete();
			writer = t.CreateText();
		}

		writer.Write(_data);
		writer.Close();
	}
	
	public static string LoadXML(string _FileName){
		string path = Application.dataPath;
		// File.OpenText reads the file as UTF-8 and throws if it is missing; the whole text is
		// returned at once.
		StreamReader r = File.OpenText(Path.Combine(path, _FileName));
		string _data = r.ReadToEnd();
		r.Close();
		return _data;
	}
}
