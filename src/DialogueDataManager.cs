/*
 * Loads dialogue scripts from CSV, one per row, each holding an ordered list of speaker lines
 * whose text is fetched from I2 localization on demand. Parsing builds the DialogueItems first.
 * The DialogueData constructor then links each item back to its owner, so the item can form its
 * localization key from the dialogue's name.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class DialogueDataManager : BanditsSingleton<DialogueDataManager> {
	public TextAsset DialogueCSV;

	public List<DialogueData> GameDialogue { get; private set; }

	public void ParseLocal() {
		if (Application.isEditor) {
			ParseDialogue(DialogueCSV.text);
		}
	}

	public void ParseServer(string csvText) {
		ParseDialogue(csvText);
	}

	private void ParseDialogue(string csvText) {
		GameDialogue = new List<DialogueData>();

		List<List<string>> parsed = CSVParser.Parse(csvText);
		for (int x = 1; x < parsed.Count; ++x) {
			int id = 0;
			string name = null;

			List<DialogueData.DialogueItem> items = new List<DialogueData.DialogueItem>();
			// Line numbers start at 1 and count only the items that are added, so keys run
			// Dialogue/<Name>-1, -2 and so on without gaps.
			int index = 1;

			List<string> column = parsed[x];
			for (int i = 0; i < column.Count; ++i) {
				string entry = column[i];
				switch (i) {
				case 0:
					id = int.Parse(entry);
					break;
				case 1:
					name = entry;
					break;
				default:
					// Speakers come in triplets of character name, portrait and name override, and
					// each triplet is handled at its last column; for example, i = 4 reads columns
					// 2, 3 and 4, and i = 7 reads columns 5 to 7. A triplet whose row ends before
					// its last column is dropped, and one with a blank character name is skipped.
					if ((i - 1) % 3 == 0) {
						if (!string.IsNullOrEmpty(column[i - 2])) {
							CharacterDataManager.CharacterData characterData = null;
							string portrait = null;
							string nameOverride = null;

							characterData = BanditsSingleton<CharacterDataManager>.Instance.FindCharacterByName(column[i - 2]);
							portrait = column[i - 1];
							nameOverride = column[i];

							items.Add(new DialogueData.DialogueItem(characterData, portrait, index, nameOverride));
							index++;
						}
					}
					break;
				}
			}

			GameDialogue.Add(new DialogueData(id, name, items));
		}
	}

	public DialogueData FindDialogue(string dialogueName) {
		return GameDialogue.Find(x => x.Name.Equals(dialogueName));
	}

	public class DialogueData {
		public int ID { get; private set; }
		public string Name { get; private set; }

		public List<DialogueItem> Items { get; private set; }

		public DialogueData(int id, string name, List<DialogueItem> items) {
			ID = id;
			Name = name;
			Items = items;

			for (int i = 0; i < Items.Count; ++i) {
				Items[i].SetDialogue(this);
			}
		}

		public class DialogueItem {
			private CharacterDataManager.CharacterData characterData;
			private int dialogueIndex;
			private string overrideName;

			private DialogueData dialogueData;

			public DialogueItem(CharacterDataManager.CharacterData character, string portrait, int dialogue, string name) {
				characterData = character;
				Portrait = portrait;
				dialogueIndex = dialogue;
				overrideName = name;
			}

			public string Portrait { get; private set; }
			public string LocalizedDialogue {
				get {
					return I2.Loc.ScriptLocalization.Get("Dialogue/" + dialogueData.Name + "-" + dialogueIndex);
				}
			}
			public string LocalizedName {
				get {
					// A blank override falls back to the character's own localized name; otherwise
					// the override is looked up under DialogueNames/.
					if (string.IsNullOrEmpty(overrideName)){
						return characterData.LocalizedName;
					}
					return I2.Loc.ScriptLocalization.Get("DialogueNames/" + overrideName);
				}
			}
			public string Character {
				get {
					return characterData.Character;
				}
			}

			public void SetDialogue(DialogueData dialogueData) {
				this.dialogueData = dialogueData;
			}
		}
	}
}
