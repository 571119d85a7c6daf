/*
 * Keeps every in-game note, log and door text as string literals and copies one of them into
 * NoteInfo. On Start the component looks up its own storyNumber, and UpdateText can be called
 * again later with another index. The notebase category decides which of four separately numbered
 * tables is built, so the same index gives different text in each category. Each table is a fresh
 * 51-slot array with only some slots filled, and the selected slot is copied out even when it is
 * null. storyNumber and NoteInfo are the only state kept between calls.
 */
using UnityEngine;

/// <summary>
/// Holds all text notes in game and returns the ones needed
/// </summary>
public class NoteText : MonoBehaviour {

	/// <summary>
	/// Story is 0 and General is set to 2, so Info is 3 and Extra is 4. The value 1 has no name
	/// and, like any other unnamed value, falls to the default branch of UpdateText.
	/// </summary>
	public enum NoteBase { Story, General = 2, Info  , Extra };
	/// <summary>
	/// Serialized by Unity, so the category is normally set per object in the inspector. UpdateText
	/// reads it on every call, so a change at runtime takes effect on the next call.
	/// </summary>
	public NoteBase notebase ;

	/// <summary>
	/// Start uses this index for the first lookup. UpdateText overwrites it with each index other
	/// than -1, so it holds the last such index requested.
	/// </summary>
	public int storyNumber;
	/// <summary>
	/// Result of UpdateText: the selected text, null for an unfilled slot, or the fallback string
	/// for -1 or an unnamed category.
	/// </summary>
	public string NoteInfo;
	public string NoteName;

	public bool isStoryNote;

	/// <summary>
	/// Runs the first lookup with the inspector value, so NoteInfo holds text without any outside
	/// call. A storyNumber of -1 takes the error path.
	/// </summary>
	void Start () {
		UpdateText(storyNumber);
	}

	/// <summary>
	/// Rebuilds the whole table on every call and copies the one entry at number into NoteInfo. Only
	/// -1 is rejected up front; any other negative value or anything above 50 throws
	/// IndexOutOfRangeException from the array access.
	/// </summary>
	public void UpdateText(int number){

		// -1 is a sentinel. It logs through MonoBehaviour.print, sets the fallback text and
		// returns before storyNumber or the table is touched, so the previous storyNumber is kept.
		if(number == -1){
				print ("Error no text found");
			NoteInfo = "No text made";
			return;
		}
		// This is stored before the array access, so an out-of-range index is still remembered
		// when the lookup below throws.
		storyNumber = number;
		// The 51 slots cover indices 0 to 50, and 50 is the highest index any branch writes. Every
		// slot the chosen branch does not assign stays null. The array is local and rebuilt on
		// each call, so nothing is cached between calls.
		string[] texts = new string[51];
		// Only the branch for the current notebase assigns strings, so the tables never mix. For
		// example, index 25 under Story and index 25 under General are unrelated entries.
		switch(notebase){
			case NoteBase.Story:
				// Story slots 0 to 12 are filled without gaps. The slots after that are sparse.
				texts[0] = "YOU!\n"+
					"There's no time to explain!\n"+
						"Just follow the boxes I've placed in the door!";
				texts[1] = "Everything's going to hell.\n"+
					"But I might just have saved your life.\n"+
						"Go to the Transportation Area.\n"+
							"It will lead you to a way out.\n\n"+
								"Hopefully ...";
				texts[2] = "After all my work to keep you alive.\n"+
					"They were going to throw you out and let you drown.\n\n"+
						"I couldn't let them do that.\n"+
							"So I said I would do it, but I didn't of course.\n\n"+
								"You can thank me later...";
				texts[3] = "Go through this door and the next one straight ahead, then that tube will lead you to the Transportation area.\n"+
					"There it'll hopefully be an escape pod left.\n\n"+
						"If not, I can only hope that you find another way out of here";
				texts[4] = "The vast ocean doesn't seem to have an end in any direction, not even upwards.\n\n"+
					"Also, since the suit doesn't have a oxygen-tank you hardly think that you would make it far. Is it really worth a try?";
				texts[5] = "There appears to be a room with some very reflective boxes and a machine that has a slight resemblance to a laser emitter.\n\n"+
					"You wounder if you can get this working and if something would happen...";
				texts[6] = "The room has a couple of metal cages containing something that could be electromagnets. There seems to be some controllers for the electromagnets as well.\n\n"+
					"You realize that if you could power it maybe you can figure out what it does...";
				// The blank line inside this concatenation is only source whitespace. The two
				// literals still join, separated by the explicit \n\n.
				texts[7] = "There seems to be some kind of safety rods plugged into that device and some of them are burned out.\n\n"+

					"Perhaps replacing the burned out rods with working ones will make things start working or become powered...";
				texts[8] = "The way is obviously broken but there's a broken piece of something up there...\n\n"+
					"But it's out of reach.\n"+
						"If i could find a way up there i could probably push it to create a shortcut up there...";
				texts[9] = "Finally a way out of here! But where does this tube lead? Biological Area? There's no reason to stay. It's time to move forward!";
				texts[10] = "You realize, as the waterfilled tube seems to end into nothing, that this tube is probably not going to lead you anywhere.\n"+
					"Especially not to the transportation area.\n\n"+
						"Maybe there's another way out of here?";
				texts[11] = "It looks like there's water running through the door to the right.\n"+
					"It doesn't seems to be entirely closed either.\n\n"+
						"If you could somehow get the power back to this building you might be able to open it and see what hides inside...";
				texts[12] = "What is this? A giant hole?\n"+
					"This is obviously the cause of the floodings in the building, but what could have caused such a hole?\n"+
						"It almost looks like a large rock fell right though it.\n\n"+
							"But then where could the rock have come from?";
				// The jump from 12 to 25 leaves slots 13 to 24 null. After 27 only 40, 43 and 44
				// are filled, so number 30 under Story returns null.
				texts[25] = "It appears that this \"creature\" is feeding on this powerline...\n"+
					"...or something.\n\n"+
						"Should it really be doing that?";
				texts[26] = "That...Thing...What is going on here? Where have you ended up? What kind of wierd place is this?\n\nMaybe this isn't even real.\n"+
					"Perhaps this is just a very weird dream?";
				texts[27] = "What is it doing? What is it looking for? Where is it from?\n\n"+
					"Where are all the people?";
				texts[40] = "What's that?\n"+
					"A hole right though the entire area?\n\n"+
						"Wait, the station was attached to a mountain, and it looks like there's a cave in it...";
				texts[43] = "To whatever recovery team that finds this. I don't know what happened, or if I'm the only one "+
					"who didn't make if out of here in time, but something sure did happen within the mountain and whatever "+
						"it was must've created this hole.\nThere was also an earthquake that made the Transportation Area "+
							"collapse, I'm sure of it.\nI hope my information helps as I'm going to swim to the surface, but I don't know if "+
								"I can hold my breath that long.";
				texts[44] = "You stumble upon some sort of datalog on the floor.\n"+
					"As you reach down to inspect it, you realize that perhaps there might be more of them"+
						" lying around, and that they could explain what happened here.\n\n"+
							"Better keep your eyes open for more of these.";
				// Null if number names an unfilled Story slot.
				NoteInfo = texts[number];
				// Each case ends in break, so exactly one table is built and read per call.
				break;
			// General fills slots 0 to 10, 20 to 27, 30 and 40 to 50. Numbers such as 15 or 35
			// give null, and 50 is the highest filled slot in any table.
			case NoteBase.General:
				// Each General entry follows one layout: an owner line, a last-entry line, a blank
				// line, the body, and then a saved or not-yet-saved marker. Entries marked as not
				// yet saved break off mid-sentence just before the marker.
				texts[0] = 	"Owner: Stephanie Atieno\n"+
					"Last entry: Today\n\n"+
						"Here I am again.\n"+
							"At my favorite spot.\n\n"+
								"The ocean is as cold and endless as always, but today I can certanly feel that something is going on.\n"+
									"Those jerks won't admit it but i know something is going on.  I just wonder if it's good news this time or if\n\n"+
										"*Entry not yet saved*";
				texts[1] = 	"Owner: Brian Lewis\n"+
					"Last entry: Yesterday\n\n"+
						"It doesn't make any sense.\n"+
							"Perhaps the plane crash somehow...No, this began several days before that.\n"+
								"Fissures?\n\n"+
									"I don't know.\n"+
										"I really don't know.\n\n"+
											"*Entry saved*";
				texts[2] = 	"Owner: Sean Fruit\n"+
					"Last entry: Today\n\n"+
						"I have no problem with systems shuting down because of an overloaded power rod.\n"+
							"That's what my electric skills are for.\n"+
								"But yesterday's black out was not an overload problem. And I still haven't figured out what caused it. "+
									"It's almost like a lightning bolt struck the rod.\n\n"+
										"It makes me feel a bit uneasy.\n\n"+
											"*Entry saved*";
				texts[3] = 	"Owner: Lata Franklin\n"+
					"Last entry: Today\n\n"+
						"I think I'm finaly getting used to writing these diaries but I still think it's unnecessary. And how much are we even supposed to write about?\n\n"+
							"I haven't made much progress on the Super-I structure, yet. But,\n"+
								"And now we're being evacuat\n\n"+
									"*Entry not yet saved*";
				texts[4] = 	"Owner: Oberon Broflovski\n"+
					"Last entry: Yesterday\n\n"+
						"What a strange day!\n"+
							"First, one of the Super-I overloaded and broke loose from the floor. "+
								"Then, during my lunch break the lights went out for a short while and "+
									"the techs looked like they have never seen a broken power rod before.\n"+
										"Well, not my problem anyway.\n\n"+
											"*Entry saved*";
				texts[5] = 	"Owner: Rodney Anderssen\n"+
					"Last entry: Today\n\n"+
						"The doctor has disposed the \"package\" out in the deep ocean and I'm going to evacuate like the rest of the crew.\n"+
							"The doctor says she'll have to fix something first and then we'll meet in the Transportation area.\n"+
								"EDIT: Hello there! If you're reading this you might need the password \"forblock\".\n\n"+
									"*Entry saved*";
				texts[6] = 	"Owner: Vince Sham\n"+
					"Last entry: Today\n\n"+
						"Wow! I'm going to be in a great mood all day because these Super-I are unbelievably strong!\n\n"+
							"Notes to self:\n"+
								"*Super-I magnets grow stronger with more power.\n"+
									"*Make sure that someone fixes that Super-I.\n\n"+
										"*Entry saved*";
				texts[7] = 	"Owner: Hewlett McKay\n"+
					"Last entry: Today\n\n"+
						"I can't understand why we call this new material Super-I.\n\n"+
							"They are very fascinating, but where did they get it?\n"+
								"Mined it from the seabed they said.\n\n"+
									"I don't know but it just seems way to perfect to be a natural occurrence.\n\n"+
										"*Entry saved*";
				texts[8] = 	"Owner: Sistine Die\n"+
					"Last entry: Yesterday\n\n"+
						"What were they thinking when they designed this place?\n"+
							"I'm just happy that we have pressuizers in case of a flood, and can use these power rods "+
								"to divert power to critical systems in case of another black-out.\n"+
									"The interactive hub is also very...uh...interactive.\n\n"+
										"*Entry saved*";
				texts[9] = 	"Owner: Charlie <Illegal characters>\n"+
					"Last entry: Today\n\n"+
						"Something is not right.\n"+
							"Why build a base in such a remote area as down here and where are these Super-I really from?\n"+
								"With the recent \"events\" I'm also starting to belive that our work is just a cover-up for the "+
									"real purpose that they don't want people to know about.\n\n"+
										"*Entry saved*";
				texts[10] = "Owner: Overseer Jackson\n"+
					"Last entry: Today\n\n"+
						"Something has gone very, very wrong.\n"+
							"We're packing as much as we can and evacuating everyone.\n"+
								"Then I'm locking down the main-doors.\n\n"+
									"*Entry saved*";

				// The jump from 10 to 20 leaves slots 11 to 19 null under General.
				texts[20] = "Owner: John Hitch\n"+
					"Last entry: Today\n\n"+
						"I can't believe what just happend. I was going to the biological area to get my belongings "+
							"before I could evacuate and then there was a huge rumble and the entire station shook!\n"+
								"I felt like it would all collapse, but I don't think it did. Then the main door "+
									"malfunctined so I made my own way in and\n\n"+
										"*Entry not yet saved*";
				texts[21] = "Owner: Samanta O'Neil\n"+
					"Last entry: Today\n\n"+
						"I studied the cell samples, which were finally done this morning, and I was shocked.\n"+
							"Most of the bacteria groups were normal but some of them must have mutated or something.\n"+
								"Where did they get this algae?\n"+
									"I'm going to request a new sample, just to\n\n"+
										"*Entry not yet saved*";
				texts[22] = "Owner: Daniel Groot\n"+
					"Last entry: Yesterday\n\n"+
						"I don't know what to think anymore. First there were no surviors form the plane crash, "+
							"but hen I heard rumours that there was, but that they all died.\n"+
								"Then Rodney, I think, said that there was one survivor.\n"+
									"Weird.\n\n"+
										"*Entry saved*";
				texts[23] = "Owner: Stoick Rasmussen\n"+
					"Last entry: 2 days ago\n\n"+
						"That sample, which those guys from the communication area brought us some days ago, "+
							"seems to be the only thing people can talk about.\n"+
								"Now I'm not a biologist but they should be more concerned over the mysterious "+
									"energy surges we've had these last few days.\n\n"+
										"*Entry saved*";
				texts[24] = "Owner: Daria Elenkov\n"+
					"Last entry: Yesterday\n\n"+
						"This is most peculiar indeed. During the last few days we got an Algae that grows beyond "+
							"all possibilities, Electrical equipment randomly shutting down and practically all of "+
								"the deep sea animals we caught are dying.\n"+
									"Why?\n\n"+
										"*Entry saved*";
				texts[25] = "Owner: Wilford Grimely\n"+
					"Last entry: Yesterday\n\n"+
						"I have finished the tests on the algae we got, and the results are quite interesting.\n"+
							"It seems to respond quite positively to electric current, instead of retracting like most animals.\n"+
								"Also it has an unnaturally hard skin but yet it responds to hard hits.\n\n"+
									"*Entry saved*";
				texts[26] = "Owner: Adilene Linguini\n"+
					"Last entry: 2 days ago\n\n"+
						"I really don't like these pressure suits we all have to wear.\n"+
							"Just the knowledge that outside the suit is a pressure large enough to squish every limb "+
								"in my body sends shivers down my spine.\n"+
									"Only here in the sleeping pod without the suit do I feel somewhat comfortable.\n\n"+
										"*Entry saved*";
				texts[27] = "Owner: Sweeney McHensen\n"+
					"Last entry: Yesterday\n\n"+
						"I was right!\n"+
							"The oxygen comes from the water.\n"+
								"I've had so much to do since I arrived but today I finally "+
									"got the chance to ask where we get the oxygen from.\n"+
										"The solar panels use some of the produced energy for extracting oxygen from the water.\n"+
											"Genius!\n\n"+
												"*Entry saved*";
				// Slots 28 and 29 are skipped, and so are 31 to 39 after this one.
				texts[30] = "Owner: Overseer Williams\n"+
					"Last entry: Today\n\n"+
						"I got the call and we are evacuating everything and everyone.\n"+
							"I knew this was a bad idea from the start, and I shouldn't speak about this "+
								"but to hell with that! Mysterious signals and anomalies?\n"+
									"Who knows what secrets they are hiding. At least it didn't end well, that's for sure!\n\n"+
										"*Entry saved*";
				texts[40] = "Owner: Alf Hohs\n"+
					"Last entry: Today\n\n"+
						"Where do I begin?\n"+
							"First came the news that the mountain was going to explode and that we needed to evacuate. "+
								"So we started packing everything into the boxes.\n"+
									"Then some moron decided to say that it was going to explode now and everyone panicked. Great...\n"+
										"Well i better get\n\n"+
											"*Entry not yet saved*";
				texts[41] = "Owner: Lucilla Marina\n"+
					"Last entry: Today\n\n"+
						"Just looking at it makes me wonder where it's from and how it ended up here on earth.\n"+
							"Too bad it's going to blow up and that we need to leave it.\n"+
								"Too bad we can't tell this to anyone, not even to the rest of this station, "+
									"that we have an alien artifact here, in this very mountain!\n\n"+
										"*Entry saved*";
				texts[42] = "Owner: Leif Bjorne\n"+
					"Last entry: 2 days ago\n\n"+
						"These are very intresting creatures, or perhaps I shouldn't call them that. "+
							"They are more like some kind of biological circuits. Atleast that's what "+
								"we think it is, and if these only are circuits. Who made them?\n\n"+
									"Where are the creators of this place?\n\n"+
										"*Entry saved*";
				texts[43] = "Owner: John Newtown\n"+
					"Last entry: 2 days ago\n\n"+
						"Hopefully the people over at the Biological Area will be able to figure out how this creature works. "+
							"I just wish they could come here and see it in action. Synthetic biological circuits, it would be groundbreaking "+
								"if we could apply that on our own technology.\n\n\n"+
									"*Entry saved*";
				texts[44] = "Owner: Hiccup Hofferson\n"+
					"Last entry: 3 days ago\n\n"+
						"What I got so far:\n"+
							"The rock samples almost certainly proves that it's a meteorite, if it wasn't for "+
								"this unnatural building inside it, that is.\n"+
									"Also the air was luckily enough breathable... after we filtered off the toxic parts.\n\n\n"+
										"*Entry saved*";
				texts[45] = "Owner: Adam Axel\n"+
					"Last entry: Today\n\n"+
						"The waves!!! They are some kind of quantum tunnelling!\n"+
							"That's the sound we've been hearing from the beam. I just need to connect it to "+
								"our power supply and that should do it!\n"+
									"We can't leave now, I just figured it out, I have to stay! I just have to make\n\n"+
										"*Entry not yet saved*";
				texts[46] = "Owner: Vanja Kalpana\n"+
					"Last entry: 6 days ago\n\n"+
						"It's unbelievable. The Super-I material is bending lasers, it's bending light!\n"+
							"We just got one of the machines working and I can't believe my eyes.\n"+
								"How it this even possible? Some kind of light-bending-field?\n"+
									"EDIT:Got to make frames to the controllers, so that they stop floating around.\n\n"+
										"*Entry saved*";
				texts[47] = "Owner: Patrik Jidich\n"+
					"Last entry: 2 days ago\n\n"+
						"An anomaly, detected by a satellite, that's all that was needed for someone to get really interested.\n"+
							"Now look at us, at the very edge on discovering what this is, what it's really capable of. "+
								"While the rest of the world knows nothing, yet.\n"+
									"All planning and hard work is finally going to pay off.\n\n"+
										"*Entry saved*";
				texts[48] = "Owner: Gunhilda Rosa\n"+
					"Last entry: Today\n\n"+
						"We have to leave? Something is going to blow up? "+
							"But I have so many questions. Apart from that the aliens probably are larger "+
								"than us we hardly know anything about them, and why did they "+
									"send this hollow rock to earth? Was is an accident? We'll "+
										"probably never know.\n\n"+
											"*Entry saved*";
				texts[49] = "Owner: Marius Gaius\n"+
					"Last entry: Yesterday\n\n"+
						"Shit! This is not good.\n"+
							"The data suggests that it continues to build up some kind of magnetic "+
								"field. It's really starting to mess with our equipment and probably "+
									"the rest of the station, too. Especially considering the recent "+
										"reports of power surges and failures.\n"+
											"I think we might need to shut it all down and leave before something bad happens...\n\n"+
												"*Entry saved*";
				texts[50] = "Owner: Overseer Thomas\n"+
					"Last entry: Today\n\n"+
						"So close, we were sooo close to getting it working, and then it decided to start overloading.\n"+
							"We couldn't risk losing the people here so we simply had to pack our bags and evacuate everyone.\n"+
								"But what could've happened if we had succeded?\n"+
									"If only I knew what it did.\n\n"+
										"*Entry saved*";
				// Null if number names an unfilled General slot.
				NoteInfo = texts[number];
				break;
			// Info sets only slots 1, 2, 10, 11, 12 and 20.
			case NoteBase.Info:
				// Info indices pair up: 1 and 11, 2 and 12, 10 and 20, an incomplete and a
				// complete version of the same terminal. They are filled out of numeric order
				// here, which has no effect since only number is read.
				texts[2] = "Super-I. testing\n\n"+
					"Configuration:\n\n"+
						"Material:Super-I.\n"+
							"Laser:Tube 640nm\n"+
								"Global factor:1.9413\n"+
									"Warning! Daily test not completed.";
				texts[12] = "Super-I. testing\n\n"+
					"Configuration:\n\n"+
						"Material:Super-I.\n"+
							"Laser:Tube 640nm\n"+
								"Global factor:1.9413\n"+
									"Super-I. test Complete.\n\n"+
										"Personal Notes:\n"+
											"Today:Going to tell Sean to get a new Super-I from the reserve room.\n"+
												"Oh, and tell him that the password to enter is \"dmacalc\".";
				texts[1] = "Mirror testing\n\n"+
					"Configuration:\n"+
						"Material:Sn(II)F-axte\n"+
							"Production Temp:S335\n"+
								"Reaction index:0.8Th\n"+
									"Type: III\n\n"+
										"Warning! Daily test not completed.";
				texts[11] = "Mirror testing\n\n"+
					"Configuration:\n"+
						"Material:Sn(II)F-axte\n"+
							"Production Temp:S335\n"+
								"Reaction index:0.8Th\n"+
									"Type: III\n\n"+
										"Mirror test Complete.\n\n"+
											"Personal Notes:\n"+
												"Yesterday:Heh, I overheard Overseer Jackson rambling his password to his office earlier today! "+
													"I think is was \"radicalfaith\".";
				texts[10] = "Lates Damage reports\n\n"+
					"Power failure: Overloaded power rods\n\n"+
						"Power failure: Unknown cause.\n\n"+
							"Structural breach - T3: Damage minimal.\n\n"+
								"Power failure: Unknown cause.\n\n"+
									"Power failure: Unknown cause.\n\n"+
										"Power failure: Unkn...";
				texts[20] = "Lates Damage reports\n\n"+
					"Power failure: Unknown cause.\n\n"+
						"Power failure: Unknown cause.\n\n"+
							"Power failure: Unknown cause.\n\n"+
								"Power failure: Unknown cause.\n\n"+
									"Power failure: Unknown cause.\n\n"+
										"Power failure: Unkn...";

				// Any other index from 0 to 50, such as 0 or 5, gives null here because its slot
				// was never assigned.
				NoteInfo = texts[number];
				break;
			// Extra holds door-lock messages in slots 0 to 2 only, so indices 3 to 50 give null.
			case NoteBase.Extra:
				texts[0] = "This door is Locked.\n"+
					"Authorized personnel only!\n\n"+
						"Enter Password:\n"+
							"*You enter some passwords of which none seem to work*\n"+
								"Access denied.";
				texts[1] = "This door is Locked.\n"+
					"Authorized personnel only!\n\n"+
						"Enter Password:\n"+
							"*You enter The correct password*\n"+
								"Access granted. Remeber to lock again afterwards.";
				texts[2] = "This door is Locked.\n"+
					"Authorized personnel only!\n\n"+
						"*Warning! Waterlevel too high!*\n"+
							"For security reasons this door has been locked to prevent spread of floods.\n\n"+
								"Enter Password:\n"+
									"*Disabled*";

				NoteInfo = texts[number];
				break;

			// Reached only when notebase holds a value with no named member, such as (NoteBase)1
			// or any value above 4. In that case no table entry is read and number is ignored.
			default :
				NoteInfo = "No text made";
				break;
			}
	}


}
