using System.IO;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one process-wide, in-memory description of an audio configuration as a three-level tree. A
/// single AcfInfo owns an ordered list of AcbInfo sheets, and each sheet owns a dictionary of
/// CueInfo entries keyed by integer. The tree lives in the static acfInfo field and is built on
/// demand by GetCueInfo. It comes either from the fixed table in GetCueInfoInternal or, if acfInfo
/// is still null after that call, from file names found in the streaming assets folder.
/// </summary>
public class CriAtomAcfInfo
{
	/// <summary>
	/// Shared fields for all three levels of the tree. The initial values are placeholders. Every
	/// constructor shown in this class assigns id, name and comment, so the defaults survive only
	/// on an instance created through InfoBase's implicit parameterless constructor.
	/// </summary>
	public class InfoBase {
		/// <summary>
		/// Numeric identifier, set by hand in every constructor call. In the table built by
		/// GetCueInfoInternal, an AcbInfo's id equals its index in acbInfoList (bgm000 is 0, SE is
		/// 36, JINGLE is 37), and a CueInfo's id equals its dictionary key. Nothing enforces either
		/// match, so keep both aligned when inserting or removing entries.
		/// </summary>
		public int id;
		/// <summary>
		/// For sheets this is the file name without its extension (bgm000 for bgm000.acb, and
		/// Path.GetFileNameWithoutExtension in the directory scan). For cues it is the cue name.
		/// </summary>
		public string name = "dummyCueSheet";
		/// <summary>
		/// Free text. Every constructor call shown in this class passes string.Empty.
		/// </summary>
		public string comment = string.Empty;
	}

	/// <summary>
	/// Root of the tree. Field initializers run before the constructor body, so every new instance
	/// starts with non-null, empty acbInfoList and aisacControlNameList. The string defaults are
	/// then overwritten by the constructor arguments.
	/// </summary>
	public class AcfInfo : InfoBase {
		/// <summary>
		/// Holds a bare file name with no directory. GetCueInfoInternal passes a literal name, and
		/// the directory scan passes Path.GetFileName of the match.
		/// </summary>
		public string acfPath = "dummyCueSheet.acf";
		/// <summary>
		/// Sheets in insertion order. In the fixed table, position in this list matches each
		/// sheet's id; in the directory scan it matches the running counter.
		/// </summary>
		public List<AcbInfo> acbInfoList = new List<AcbInfo>();
		/// <summary>
		/// Identifier string copied verbatim from the constructor. The directory scan passes
		/// string.Empty because a file name carries no such value.
		/// </summary>
		public string atomGuid = string.Empty;
		/// <summary>
		/// Defaults to "DspBusSetting_0". GetCueInfoInternal passes that same string explicitly,
		/// while the directory scan passes string.Empty. Code reading this field after a scan
		/// therefore sees an empty name, not the default.
		/// </summary>
		public string dspBusSetting = "DspBusSetting_0";
		/// <summary>
		/// Filled only by GetCueInfoInternal; the directory scan leaves it empty. Position carries
		/// meaning in the fixed table: each AisacControlNN entry sits at the index equal to its NN
		/// suffix.
		/// </summary>
		public List<string> aisacControlNameList = new List<string>();
		/// <summary>
		/// Copies all six arguments into fields without any validation. A null argument is stored
		/// as null, replacing the non-null default of that field.
		/// </summary>
		public AcfInfo(string n, int inId, string com, string inAcfPath, string _guid, string _dspBusSetting)
		{
			name = n;
			id = inId;
			comment = com;
			acfPath = inAcfPath;
			atomGuid = _guid;
			dspBusSetting = _dspBusSetting;
		}

	}
	/// <summary>
	/// One sheet in the tree. cueInfoList is created by its field initializer, so cues can be added
	/// immediately after construction, even after the sheet has already been appended to
	/// acbInfoList.
	/// </summary>
	public class AcbInfo : InfoBase {
		/// <summary>
		/// Bare file name, as with acfPath. In the fixed table it is always the sheet name plus
		/// ".acb".
		/// </summary>
		public string acbPath = "dummyCueSheet.acb";
		/// <summary>
		/// The fixed table gives each sheet "&lt;name&gt;.awb", matching its acb name. The
		/// directory scan passes string.Empty, so readers must handle an empty value here.
		/// </summary>
		public string awbPath = "dummyCueSheet_streamfiles.awb";
		/// <summary>
		/// Copied verbatim from the constructor. The directory scan leaves it empty, as it does for
		/// the root.
		/// </summary>
		public string atomGuid = string.Empty;
		/// <summary>
		/// Cues keyed by integer. Dictionary.Add throws ArgumentException on a duplicate key, so
		/// every key within one sheet must be unique. Both builders pass a key equal to the cue's
		/// id. Dictionary does not guarantee enumeration order, so callers that need cues in id
		/// order should index by key rather than rely on iteration.
		/// </summary>
		public Dictionary<int,CueInfo> cueInfoList = new Dictionary<int,CueInfo>();
		/// <summary>
		/// Copies the arguments as given. There is no check that acbPath and awbPath share a base
		/// name, or that the id matches the sheet's list position.
		/// </summary>
		public AcbInfo(string n, int inId, string com, string inAcbPath, string inAwbPath, string _guid)
		{
			name = n;
			id = inId;
			comment = com;
			acbPath = inAcbPath;
			awbPath = inAwbPath;
			atomGuid = _guid;
		}
	}
	/// <summary>
	/// Leaf of the tree. It adds no fields, only a constructor that fills the inherited id, name
	/// and comment.
	/// </summary>
	public class CueInfo : InfoBase {
		/// <summary>
		/// The id is not checked against the dictionary key the cue is later stored under. The
		/// builders keep the two equal by passing the same number twice.
		/// </summary>
		public CueInfo(string n, int inId, string com)
		{
			name = n;
			id = inId;
			comment = com;
		}
	}

	/// <summary>
	/// Shared cache for the whole process; null until GetCueInfo runs. It is a public static field,
	/// so any code can read or replace it. A forced reload swaps in a new object, and references
	/// taken earlier keep pointing at the old tree.
	/// </summary>
	public static CriAtomAcfInfo.AcfInfo acfInfo = null;

	/// <summary>
	/// Ensures acfInfo is populated and reports whether it is. With forceReload false, the tree is
	/// built once and reused on later calls. With true, it is rebuilt from the fixed table on every
	/// call. Returns true when acfInfo is non-null on exit.
	/// </summary>
	public static bool GetCueInfo(bool forceReload)
	{
		// Rebuild happens on the first call (cache still null) or on an explicit reload request. A
		// later call with forceReload false does no work and returns true at once.
		if(acfInfo==null || forceReload)
		{
			// Replaces acfInfo wholesale rather than merging into it, so changes made to the
			// previous tree through shared references are not carried over.
			GetCueInfoInternal();
		}
		// Second check. The file-name scan below runs only if acfInfo is still null after the step
		// above.
		if(acfInfo==null)
		{
			//It does not because the acf information does not exist
			string[] fileList = Directory.GetFiles(Application.streamingAssetsPath);
			// Next id to give an .acb file. Only .acb matches advance it, so ids run 0, 1, 2 in
			// the order GetFiles returns them. Example: with x.acf, a.acb, notes.txt and b.acb
			// returned in that order, a.acb gets id 0 and b.acb gets id 1.
			int ctr = 0;
			// First pass, looking only for a configuration file. Directory.GetFiles lists just the
			// top level of the folder and throws DirectoryNotFoundException if it is missing. Each
			// .acf match overwrites acfInfo, so with several .acf files the last one returned
			// wins, and GetFiles does not guarantee any order.
			foreach(var file in fileList) {
				// The comparison is ordinal and case-sensitive, so a file ending in ".ACF" is not
				// matched. Replacing backslashes does not change the extension Path.GetExtension
				// returns.
				if(Path.GetExtension(file.Replace("\\", "/")) == ".acf") {
					// Built from the file name alone: name without extension, id 0, file name with
					// extension as acfPath, and empty strings for the identifier and bus setting.
					// Nothing is read from inside the file.
					acfInfo = new CriAtomAcfInfo.AcfInfo(
										Path.GetFileNameWithoutExtension(file), 
										0,
										string.Empty,
										Path.GetFileName(file),
										string.Empty, string.Empty);
				}
			}

			// Without a configuration file the .acb files are not registered, and the method falls
			// through to return false.
			if(acfInfo!=null)
			{
				// Second pass over the same array. Sheets are gathered only once the first pass
				// has produced a root to attach them to.
				foreach(var file in fileList) {
					//The dummy ACF, the name of the cue sheet.
					if(Path.GetExtension(file.Replace("\\", "/")) == ".acb") {
						// The sheet id is the running counter. awbPath and atomGuid stay empty
						// because only the .acb file name is known.
						var acbInfo = new CriAtomAcfInfo.AcbInfo(
										Path.GetFileNameWithoutExtension(file), 
										ctr,
										string.Empty,
										Path.GetFileName(file),
										string.Empty, string.Empty);
						// Single placeholder cue, named "DummyCue" with id 0, since the scan has
						// no access to the real cue names.
						var cueInfo = new CriAtomAcfInfo.CueInfo(
										"DummyCue",
										0,
										string.Empty);
						// Key 0 matches the cue id. The sheet was just created, so this Add cannot
						// hit a duplicate key.
						acbInfo.cueInfoList.Add(0, cueInfo);
						// Appended in file order, so this sheet's list position equals the counter
						// value it was given.
						acfInfo.acbInfoList.Add(acbInfo);
						// Advanced only after the sheet is added, which keeps each id equal to its
						// index in acbInfoList.
						ctr++;
					}
				}
			}
		}
		// True means acfInfo is ready to read. False arises only when acfInfo is still null here,
		// which requires the scan above to have found no .acf file.
		return (acfInfo!=null);
	}

	/// <summary>
	/// Builds the fixed table from hard-coded values and assigns it to acfInfo, replacing any
	/// previous tree; no files are read. Each sheet is appended to acbInfoList before its cues are
	/// added. This works because the list holds a reference to the same AcbInfo object, so cues
	/// added afterwards appear through the list. Sheets are appended in the order they are built,
	/// which keeps each id equal to its index.
	/// </summary>
	private static void GetCueInfoInternal()
	{
		// Root entry: name "ACF", id 0, configuration file "OP14.acf", a fixed identifier string
		// stored unchanged, and the same bus setting name as the field default.
		acfInfo = new CriAtomAcfInfo.AcfInfo(
					"ACF", 
					0,
					string.Empty,
					"OP14.acf",
					"ecc153b8-2cbf-4818-b1fa-4708e04b24fc",
					"DspBusSetting_0");

		// Names are appended in order, and list index is the only position information they carry.
		// The order therefore matters: "Any" lands at index 0 and "Distance" at index 1.
		acfInfo.aisacControlNameList.Add("Any");
		acfInfo.aisacControlNameList.Add("Distance");
		// First numbered control. From here on, each name's two-digit suffix equals its list
		// index, because the two entries above occupy indexes 0 and 1. For example, AisacControl10
		// ends up at index 10.
		acfInfo.aisacControlNameList.Add("AisacControl02");
		acfInfo.aisacControlNameList.Add("AisacControl03");
		acfInfo.aisacControlNameList.Add("AisacControl04");
		acfInfo.aisacControlNameList.Add("AisacControl05");
		acfInfo.aisacControlNameList.Add("AisacControl06");
		acfInfo.aisacControlNameList.Add("AisacControl07");
		acfInfo.aisacControlNameList.Add("AisacControl08");
		acfInfo.aisacControlNameList.Add("AisacControl09");
		acfInfo.aisacControlNameList.Add("AisacControl10");
		acfInfo.aisacControlNameList.Add("AisacControl11");
		acfInfo.aisacControlNameList.Add("AisacControl12");
		acfInfo.aisacControlNameList.Add("AisacControl13");
		acfInfo.aisacControlNameList.Add("AisacControl14");
		// Last control, at index 15. The list holds 16 names once this line has run.
		acfInfo.aisacControlNameList.Add("AisacControl15");

		// Starts the sheet list empty, so the first sheet appended below sits at index 0, matching
		// its id.
		acfInfo.acbInfoList.Clear ();
		// One variable is reused for every sheet below. Each assignment points it at a new
		// AcbInfo, so cue Adds always go to the sheet assigned most recently. A cue block moved
		// above the wrong assignment silently attaches to the previous sheet instead.
		CriAtomAcfInfo.AcbInfo acbInfo = null;
		// First sheet, id 0 and index 0. Its .acb and .awb file names share the sheet name, a
		// pattern every sheet in this table follows.
		acbInfo = new AcbInfo(
					"bgm000",
					0,
					string.Empty,
					"bgm000.acb",
					"bgm000.awb",
					"edd26f5a-beea-40cc-8ebe-96b175dc51e4");
		// Added before its cues; the stored reference means the Adds that follow still show up in
		// this list entry.
		acfInfo.acbInfoList.Add(acbInfo);

		// The only cue of bgm000, named "bgmtest". It does not follow the "<sheet>_<part>" naming
		// used from bgm001 onward.
		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgmtest",
					0,
					string.Empty)
					);

		// Sheet id 1. Its 17 cues, keys 0 to 16, follow a fixed layout: _end at 0, three _int cues
		// at 1 to 3, twelve _phr cues at 4 to 15, and _pre at 16.
		acbInfo = new AcbInfo(
					"bgm001",
					1,
					string.Empty,
					"bgm001.acb",
					"bgm001.awb",
					"f5bac4aa-2a54-415a-b8e8-2f2a5a54e83f");
		acfInfo.acbInfoList.Add(acbInfo);

		// Key 0 is the _end cue. Ids within each bgmNNN sheet follow the alphabetical order of the
		// part names (end, int, phr, pre), so the ending comes first and _pre comes last.
		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm001_end",
					0,
					string.Empty)
					);
		// The _int cues take keys equal to their number: int001 at 1, int002 at 2, int003 at 3.
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm001_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm001_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm001_int003",
					3,
					string.Empty)
					);
		// With three _int cues before it, a phrase's key is its number plus 3. So phr001 is at 4
		// and phr012 at 15.
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm001_phr001",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm001_phr002",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm001_phr003",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm001_phr004",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm001_phr005",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm001_phr006",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm001_phr007",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm001_phr008",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm001_phr009",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm001_phr010",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm001_phr011",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm001_phr012",
					15,
					string.Empty)
					);
		// _pre is last, at key 16, which is the cue count 17 minus one.
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm001_pre",
					16,
					string.Empty)
					);

		// Sheet id 2, with the same 17-cue layout as bgm001: end, int001 to int003, phr001 to
		// phr012, pre.
		acbInfo = new AcbInfo(
					"bgm002",
					2,
					string.Empty,
					"bgm002.acb",
					"bgm002.awb",
					"9b54d805-0f99-4e19-9e03-729ec3d20901");
		acfInfo.acbInfoList.Add(acbInfo);

		// Key 0 again holds the _end cue, as in bgm001.
		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm002_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm002_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm002_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm002_int003",
					3,
					string.Empty)
					);
		// phr001 at key 4, offset by the three _int cues before it.
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm002_phr001",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm002_phr002",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm002_phr003",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm002_phr004",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm002_phr005",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm002_phr006",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm002_phr007",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm002_phr008",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm002_phr009",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm002_phr010",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm002_phr011",
					14,
					string.Empty)
					);
		// phr012 at 15 = 12 + 3, the last phrase before _pre.
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm002_phr012",
					15,
					string.Empty)
					);
		// _pre at 16 closes this sheet's 17 entries.
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm002_pre",
					16,
					string.Empty)
					);

		// Sheet id 3, again the 17-cue layout of bgm001.
		acbInfo = new AcbInfo(
					"bgm003",
					3,
					string.Empty,
					"bgm003.acb",
					"bgm003.awb",
					"2404196c-7471-494d-a6b5-a79c8a54372c");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm003_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm003_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm003_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm003_int003",
					3,
					string.Empty)
					);
		// Phrase keys run 4 to 15 as in the two previous sheets.
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm003_phr001",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm003_phr002",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm003_phr003",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm003_phr004",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm003_phr005",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm003_phr006",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm003_phr007",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm003_phr008",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm003_phr009",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm003_phr010",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm003_phr011",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm003_phr012",
					15,
					string.Empty)
					);
		// _pre at 16, the last key of bgm003.
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm003_pre",
					16,
					string.Empty)
					);

		// Sheet id 4, with 15 cues. It still has three _int cues but only ten phrases, so _pre
		// moves down to key 14.
		acbInfo = new AcbInfo(
					"bgm004",
					4,
					string.Empty,
					"bgm004.acb",
					"bgm004.awb",
					"decce0d8-4235-4965-896f-a6ac30b2ed90");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm004_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm004_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm004_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm004_int003",
					3,
					string.Empty)
					);
		// phr001 at 4 = 1 + 3, since three _int cues precede it.
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm004_phr001",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm004_phr002",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm004_phr003",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm004_phr004",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm004_phr005",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm004_phr006",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm004_phr007",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm004_phr008",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm004_phr009",
					12,
					string.Empty)
					);
		// phr010 at 13 = 10 + 3, the last phrase in this sheet.
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm004_phr010",
					13,
					string.Empty)
					);
		// _pre at 14, which is 15 cues minus one.
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm004_pre",
					14,
					string.Empty)
					);

		// Sheet id 5, with the same 15-cue layout as bgm004: three _int cues, phr001 to phr010,
		// and _pre at 14.
		acbInfo = new AcbInfo(
					"bgm005",
					5,
					string.Empty,
					"bgm005.acb",
					"bgm005.awb",
					"9545c896-326d-4769-97f5-47b70e614452");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm005_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm005_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm005_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm005_int003",
					3,
					string.Empty)
					);
		// Phrase keys start at 4 because of the three _int cues at 1 to 3.
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm005_phr001",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm005_phr002",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm005_phr003",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm005_phr004",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm005_phr005",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm005_phr006",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm005_phr007",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm005_phr008",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm005_phr009",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm005_phr010",
					13,
					string.Empty)
					);
		// _pre at 14, as in bgm004.
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm005_pre",
					14,
					string.Empty)
					);

		// Sheet id 6, with 16 cues. It has only two _int cues, so phrase keys shift down by one
		// relative to bgm001: phr001 at 3 and phr012 at 14, with _pre at 15.
		acbInfo = new AcbInfo(
					"bgm006",
					6,
					string.Empty,
					"bgm006.acb",
					"bgm006.awb",
					"f38a4ad3-962d-42cc-bdd0-1bc67e69d99a");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm006_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm006_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm006_int002",
					2,
					string.Empty)
					);
		// phr001 at 3 = 1 + 2, since two _int cues precede it.
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm006_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm006_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm006_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm006_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm006_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm006_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm006_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm006_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm006_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm006_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm006_phr011",
					13,
					string.Empty)
					);
		// phr012 at 14 = 12 + 2.
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm006_phr012",
					14,
					string.Empty)
					);
		// _pre at 15, 16 cues minus one.
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm006_pre",
					15,
					string.Empty)
					);

		// Sheet id 7, with the same 16-cue layout as bgm006.
		acbInfo = new AcbInfo(
					"bgm007",
					7,
					string.Empty,
					"bgm007.acb",
					"bgm007.awb",
					"f076a885-1587-4e8e-9b77-7102f0c8fd00");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm007_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm007_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm007_int002",
					2,
					string.Empty)
					);
		// Phrase keys are number plus 2, so phr001 is at 3.
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm007_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm007_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm007_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm007_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm007_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm007_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm007_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm007_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm007_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm007_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm007_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm007_phr012",
					14,
					string.Empty)
					);
		// _pre at 15 ends bgm007.
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm007_pre",
					15,
					string.Empty)
					);

		// Sheet id 8, again the 16-cue layout: end, int001 and int002, phr001 to phr012, pre.
		acbInfo = new AcbInfo(
					"bgm008",
					8,
					string.Empty,
					"bgm008.acb",
					"bgm008.awb",
					"f9fff05a-1fc4-4cc5-bf72-57721d086cb1");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm008_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm008_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm008_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm008_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm008_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm008_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm008_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm008_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm008_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm008_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm008_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm008_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm008_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm008_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm008_phr012",
					14,
					string.Empty)
					);
		// _pre at 15.
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm008_pre",
					15,
					string.Empty)
					);

		// Sheet id 9, again the 16-cue layout.
		acbInfo = new AcbInfo(
					"bgm009",
					9,
					string.Empty,
					"bgm009.acb",
					"bgm009.awb",
					"4e398310-b359-41b3-b70c-92a205d2e580");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm009_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm009_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm009_int002",
					2,
					string.Empty)
					);
		// phr001 at key 3, following the two _int cues.
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm009_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm009_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm009_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm009_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm009_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm009_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm009_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm009_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm009_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm009_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm009_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm009_phr012",
					14,
					string.Empty)
					);
		// _pre at 15 closes bgm009.
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm009_pre",
					15,
					string.Empty)
					);

		// Sheet id 10, with 18 cues: two _int cues, fourteen phrases at keys 3 to 16, and _pre at
		// 17.
		acbInfo = new AcbInfo(
					"bgm010",
					10,
					string.Empty,
					"bgm010.acb",
					"bgm010.awb",
					"1ee7118f-8cda-4d22-bea2-af514795448b");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm010_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm010_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm010_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm010_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm010_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm010_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm010_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm010_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm010_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm010_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm010_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm010_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm010_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm010_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm010_phr012",
					14,
					string.Empty)
					);
		// phr013 at 15 = 13 + 2. This sheet continues past the phr012 where the sixteen-cue sheets
		// stop.
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm010_phr013",
					15,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm010_phr014",
					16,
					string.Empty)
					);
		// _pre at 17, 18 cues minus one.
		acbInfo.cueInfoList.Add(
					17, 
					new CueInfo(
					"bgm010_pre",
					17,
					string.Empty)
					);

		// Sheet id 11, with the same 18-cue layout as bgm010.
		acbInfo = new AcbInfo(
					"bgm011",
					11,
					string.Empty,
					"bgm011.acb",
					"bgm011.awb",
					"56e17f93-2979-48b2-8ca5-9b9ed33a0983");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm011_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm011_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm011_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm011_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm011_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm011_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm011_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm011_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm011_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm011_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm011_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm011_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm011_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm011_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm011_phr012",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm011_phr013",
					15,
					string.Empty)
					);
		// phr014 at 16, the last phrase, one key before _pre.
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm011_phr014",
					16,
					string.Empty)
					);
		// _pre at 17.
		acbInfo.cueInfoList.Add(
					17, 
					new CueInfo(
					"bgm011_pre",
					17,
					string.Empty)
					);

		// Sheet id 12, with 22 cues: two _int cues, eighteen phrases at keys 3 to 20, and _pre at
		// 21.
		acbInfo = new AcbInfo(
					"bgm012",
					12,
					string.Empty,
					"bgm012.acb",
					"bgm012.awb",
					"abab8f62-7bb6-4094-81f4-34b8e8fa5b90");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm012_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm012_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm012_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm012_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm012_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm012_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm012_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm012_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm012_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm012_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm012_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm012_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm012_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm012_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm012_phr012",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm012_phr013",
					15,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm012_phr014",
					16,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					17, 
					new CueInfo(
					"bgm012_phr015",
					17,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					18, 
					new CueInfo(
					"bgm012_phr016",
					18,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					19, 
					new CueInfo(
					"bgm012_phr017",
					19,
					string.Empty)
					);
		// phr018 at 20 = 18 + 2, the last phrase.
		acbInfo.cueInfoList.Add(
					20, 
					new CueInfo(
					"bgm012_phr018",
					20,
					string.Empty)
					);
		// _pre at 21, 22 cues minus one.
		acbInfo.cueInfoList.Add(
					21, 
					new CueInfo(
					"bgm012_pre",
					21,
					string.Empty)
					);

		// Sheet id 13, back to the 16-cue layout with twelve phrases and _pre at 15.
		acbInfo = new AcbInfo(
					"bgm013",
					13,
					string.Empty,
					"bgm013.acb",
					"bgm013.awb",
					"aaf2e9d4-f6c3-4279-96a9-392c0eed8b04");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm013_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm013_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm013_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm013_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm013_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm013_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm013_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm013_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm013_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm013_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm013_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm013_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm013_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm013_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm013_phr012",
					14,
					string.Empty)
					);
		// _pre at 15.
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm013_pre",
					15,
					string.Empty)
					);

		// Sheet id 14, 16-cue layout.
		acbInfo = new AcbInfo(
					"bgm014",
					14,
					string.Empty,
					"bgm014.acb",
					"bgm014.awb",
					"d434ac69-61e7-4f31-a769-3b72be34d3e0");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm014_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm014_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm014_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm014_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm014_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm014_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm014_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm014_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm014_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm014_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm014_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm014_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm014_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm014_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm014_phr012",
					14,
					string.Empty)
					);
		// _pre at 15 ends bgm014.
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm014_pre",
					15,
					string.Empty)
					);

		// Sheet id 15, with the 22-cue layout of bgm012: phr001 to phr018 at keys 3 to 20.
		acbInfo = new AcbInfo(
					"bgm015",
					15,
					string.Empty,
					"bgm015.acb",
					"bgm015.awb",
					"01cd7044-381e-405b-8d9a-e17ff71827ee");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm015_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm015_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm015_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm015_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm015_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm015_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm015_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm015_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm015_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm015_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm015_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm015_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm015_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm015_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm015_phr012",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm015_phr013",
					15,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm015_phr014",
					16,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					17, 
					new CueInfo(
					"bgm015_phr015",
					17,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					18, 
					new CueInfo(
					"bgm015_phr016",
					18,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					19, 
					new CueInfo(
					"bgm015_phr017",
					19,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					20, 
					new CueInfo(
					"bgm015_phr018",
					20,
					string.Empty)
					);
		// _pre at 21.
		acbInfo.cueInfoList.Add(
					21, 
					new CueInfo(
					"bgm015_pre",
					21,
					string.Empty)
					);

		// Sheet id 16, 16-cue layout.
		acbInfo = new AcbInfo(
					"bgm016",
					16,
					string.Empty,
					"bgm016.acb",
					"bgm016.awb",
					"8c823931-3ffa-40c8-b503-ce3450a826d9");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm016_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm016_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm016_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm016_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm016_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm016_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm016_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm016_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm016_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm016_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm016_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm016_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm016_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm016_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm016_phr012",
					14,
					string.Empty)
					);
		// _pre at 15.
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm016_pre",
					15,
					string.Empty)
					);

		// Sheet id 17, 16-cue layout.
		acbInfo = new AcbInfo(
					"bgm017",
					17,
					string.Empty,
					"bgm017.acb",
					"bgm017.awb",
					"5c2cc595-2372-4f67-9240-21c8be29f850");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm017_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm017_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm017_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm017_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm017_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm017_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm017_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm017_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm017_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm017_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm017_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm017_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm017_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm017_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm017_phr012",
					14,
					string.Empty)
					);
		// _pre at 15 ends bgm017.
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm017_pre",
					15,
					string.Empty)
					);

		// Sheet id 18, with the 18-cue layout of bgm010: fourteen phrases and _pre at 17.
		acbInfo = new AcbInfo(
					"bgm018",
					18,
					string.Empty,
					"bgm018.acb",
					"bgm018.awb",
					"e1364c43-d7f2-4d2f-a90a-027775acdef3");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm018_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm018_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm018_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm018_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm018_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm018_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm018_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm018_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm018_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm018_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm018_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm018_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm018_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm018_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm018_phr012",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm018_phr013",
					15,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm018_phr014",
					16,
					string.Empty)
					);
		// _pre at 17.
		acbInfo.cueInfoList.Add(
					17, 
					new CueInfo(
					"bgm018_pre",
					17,
					string.Empty)
					);

		// Sheet id 19, 16-cue layout.
		acbInfo = new AcbInfo(
					"bgm019",
					19,
					string.Empty,
					"bgm019.acb",
					"bgm019.awb",
					"e2e11ea0-91f9-4bcc-baec-a384464aafbb");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm019_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm019_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm019_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm019_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm019_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm019_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm019_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm019_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm019_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm019_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm019_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm019_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm019_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm019_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm019_phr012",
					14,
					string.Empty)
					);
		// _pre at 15.
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm019_pre",
					15,
					string.Empty)
					);

		// Sheet id 20, 16-cue layout.
		acbInfo = new AcbInfo(
					"bgm020",
					20,
					string.Empty,
					"bgm020.acb",
					"bgm020.awb",
					"6ea46d85-1ef5-41e4-b23c-0caf1856d1ec");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm020_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm020_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm020_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm020_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm020_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm020_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm020_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm020_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm020_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm020_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm020_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm020_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm020_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm020_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm020_phr012",
					14,
					string.Empty)
					);
		// _pre at 15 ends bgm020.
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm020_pre",
					15,
					string.Empty)
					);

		// Sheet id 21, with the 22-cue layout of bgm012: phrases at keys 3 to 20 and _pre at 21.
		acbInfo = new AcbInfo(
					"bgm021",
					21,
					string.Empty,
					"bgm021.acb",
					"bgm021.awb",
					"146efe58-ab96-4a36-8bcf-45324c0f2b48");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm021_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm021_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm021_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm021_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm021_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm021_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm021_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm021_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm021_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm021_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm021_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm021_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm021_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm021_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm021_phr012",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm021_phr013",
					15,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm021_phr014",
					16,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					17, 
					new CueInfo(
					"bgm021_phr015",
					17,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					18, 
					new CueInfo(
					"bgm021_phr016",
					18,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					19, 
					new CueInfo(
					"bgm021_phr017",
					19,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					20, 
					new CueInfo(
					"bgm021_phr018",
					20,
					string.Empty)
					);
		// _pre at 21.
		acbInfo.cueInfoList.Add(
					21, 
					new CueInfo(
					"bgm021_pre",
					21,
					string.Empty)
					);

		// Sheet id 22, with 27 cues. There is no phr002 entry, so phrase numbers and keys diverge
		// after phr001. phr001 is at 3 and phr003 at 4, and from then on each phrNNN sits at NNN +
		// 1, ending with phr024 at 25 and _pre at 26. The "number plus 2" rule of the other
		// two-_int sheets does not hold here.
		acbInfo = new AcbInfo(
					"bgm022",
					22,
					string.Empty,
					"bgm022.acb",
					"bgm022.awb",
					"84d2b360-798f-4a9f-83d5-5c54a0a49a09");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm022_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm022_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm022_int002",
					2,
					string.Empty)
					);
		// phr001 at 3 = 1 + 2, still following the usual rule.
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm022_phr001",
					3,
					string.Empty)
					);
		// phr003 at key 4, one below the 5 that number plus 2 would give, because phr002 is
		// absent.
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm022_phr003",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm022_phr004",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm022_phr005",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm022_phr006",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm022_phr007",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm022_phr008",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm022_phr009",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm022_phr010",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm022_phr011",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm022_phr012",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm022_phr013",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm022_phr014",
					15,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm022_phr015",
					16,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					17, 
					new CueInfo(
					"bgm022_phr016",
					17,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					18, 
					new CueInfo(
					"bgm022_phr017",
					18,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					19, 
					new CueInfo(
					"bgm022_phr018",
					19,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					20, 
					new CueInfo(
					"bgm022_phr019",
					20,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					21, 
					new CueInfo(
					"bgm022_phr020",
					21,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					22, 
					new CueInfo(
					"bgm022_phr021",
					22,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					23, 
					new CueInfo(
					"bgm022_phr022",
					23,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					24, 
					new CueInfo(
					"bgm022_phr023",
					24,
					string.Empty)
					);
		// phr024 at 25 = 24 + 1, the last phrase.
		acbInfo.cueInfoList.Add(
					25, 
					new CueInfo(
					"bgm022_phr024",
					25,
					string.Empty)
					);
		// _pre at 26, 27 cues minus one.
		acbInfo.cueInfoList.Add(
					26, 
					new CueInfo(
					"bgm022_pre",
					26,
					string.Empty)
					);

		// Sheet id 23, with 19 cues: two _int cues, fifteen phrases at keys 3 to 17, and _pre at
		// 18.
		acbInfo = new AcbInfo(
					"bgm023",
					23,
					string.Empty,
					"bgm023.acb",
					"bgm023.awb",
					"995565fa-0215-4042-b982-033045c3ccc2");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm023_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm023_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm023_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm023_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm023_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm023_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm023_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm023_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm023_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm023_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm023_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm023_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm023_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm023_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm023_phr012",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm023_phr013",
					15,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm023_phr014",
					16,
					string.Empty)
					);
		// phr015 at 17 = 15 + 2.
		acbInfo.cueInfoList.Add(
					17, 
					new CueInfo(
					"bgm023_phr015",
					17,
					string.Empty)
					);
		// _pre at 18.
		acbInfo.cueInfoList.Add(
					18, 
					new CueInfo(
					"bgm023_pre",
					18,
					string.Empty)
					);

		// Sheet id 24, with the 22-cue layout: phr001 to phr018 at keys 3 to 20 and _pre at 21.
		acbInfo = new AcbInfo(
					"bgm024",
					24,
					string.Empty,
					"bgm024.acb",
					"bgm024.awb",
					"f3c3f429-2dec-4dce-855f-1797d10bf0fe");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm024_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm024_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm024_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm024_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm024_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm024_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm024_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm024_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm024_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm024_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm024_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm024_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm024_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm024_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm024_phr012",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm024_phr013",
					15,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm024_phr014",
					16,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					17, 
					new CueInfo(
					"bgm024_phr015",
					17,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					18, 
					new CueInfo(
					"bgm024_phr016",
					18,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					19, 
					new CueInfo(
					"bgm024_phr017",
					19,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					20, 
					new CueInfo(
					"bgm024_phr018",
					20,
					string.Empty)
					);
		// _pre at 21.
		acbInfo.cueInfoList.Add(
					21, 
					new CueInfo(
					"bgm024_pre",
					21,
					string.Empty)
					);

		// Sheet id 25, with the 19-cue layout of bgm023.
		acbInfo = new AcbInfo(
					"bgm025",
					25,
					string.Empty,
					"bgm025.acb",
					"bgm025.awb",
					"f8266e4a-a63b-4cf3-9be4-cddbce05e8da");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm025_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm025_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm025_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm025_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm025_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm025_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm025_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm025_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm025_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm025_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm025_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm025_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm025_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm025_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm025_phr012",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm025_phr013",
					15,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm025_phr014",
					16,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					17, 
					new CueInfo(
					"bgm025_phr015",
					17,
					string.Empty)
					);
		// _pre at 18.
		acbInfo.cueInfoList.Add(
					18, 
					new CueInfo(
					"bgm025_pre",
					18,
					string.Empty)
					);

		// Sheet id 26, the last numbered bgm sheet, with 18 cues: fourteen phrases and _pre at 17.
		acbInfo = new AcbInfo(
					"bgm026",
					26,
					string.Empty,
					"bgm026.acb",
					"bgm026.awb",
					"28ef0e49-9e7d-4aad-942b-47f993e00dbd");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm026_end",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"bgm026_int001",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"bgm026_int002",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"bgm026_phr001",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"bgm026_phr002",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"bgm026_phr003",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"bgm026_phr004",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"bgm026_phr005",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"bgm026_phr006",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"bgm026_phr007",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"bgm026_phr008",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"bgm026_phr009",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"bgm026_phr010",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"bgm026_phr011",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"bgm026_phr012",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"bgm026_phr013",
					15,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"bgm026_phr014",
					16,
					string.Empty)
					);
		// _pre at 17 closes the numbered bgm sheets. acbInfoList now holds 27 entries, indexes 0
		// to 26.
		acbInfo.cueInfoList.Add(
					17, 
					new CueInfo(
					"bgm026_pre",
					17,
					string.Empty)
					);

		// Sheet id 27, directly after bgm026. From here on, sheet names use a word instead of a
		// number, and each sheet holds a single cue at key 0.
		acbInfo = new AcbInfo(
					"bgmTitle",
					27,
					string.Empty,
					"bgmTitle.acb",
					"bgmTitle.awb",
					"dc4ec78a-9057-455b-a473-9403139c0e6a");
		acfInfo.acbInfoList.Add(acbInfo);

		// Cue names here are lower case with underscores ("bgm_title" in sheet "bgmTitle"), so
		// lookups by cue name must use this spelling, not the sheet name.
		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm_title",
					0,
					string.Empty)
					);

		// Sheet id 28, with one cue at key 0.
		acbInfo = new AcbInfo(
					"bgmCredit",
					28,
					string.Empty,
					"bgmCredit.acb",
					"bgmCredit.awb",
					"4f1419c3-9bd5-4af6-9fbc-349a3d1ed363");
		acfInfo.acbInfoList.Add(acbInfo);

		// The cue name follows the same lower-case underscore form as in bgmTitle.
		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm_credit",
					0,
					string.Empty)
					);

		// Sheet id 29, with one cue.
		acbInfo = new AcbInfo(
					"bgmEventArea",
					29,
					string.Empty,
					"bgmEventArea.acb",
					"bgmEventArea.awb",
					"a4a122ab-a7f5-4185-a356-cc2746bf1276");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm_eventarea",
					0,
					string.Empty)
					);

		// Sheet id 30, with one cue.
		acbInfo = new AcbInfo(
					"bgmDanceHall",
					30,
					string.Empty,
					"bgmDanceHall.acb",
					"bgmDanceHall.awb",
					"e7105ef2-7e39-4639-be1a-2340f706f939");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm_dancehall",
					0,
					string.Empty)
					);

		// Sheet id 31, with one cue.
		acbInfo = new AcbInfo(
					"bgmGalmetroCard",
					31,
					string.Empty,
					"bgmGalmetroCard.acb",
					"bgmGalmetroCard.awb",
					"ee096a36-6b8c-4c53-bc10-e32167e99433");
		acfInfo.acbInfoList.Add(acbInfo);

		// Unlike the neighbouring sheets, this cue's name is not derived from its sheet name, so
		// it cannot be predicted from the sheet.
		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm_vivrecard",
					0,
					string.Empty)
					);

		// Sheet id 32, with one cue.
		acbInfo = new AcbInfo(
					"bgmResult",
					32,
					string.Empty,
					"bgmResult.acb",
					"bgmResult.awb",
					"2c2dd438-2d0e-499e-80a0-e759f3245fec");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm_result",
					0,
					string.Empty)
					);

		// Sheet id 33, with one cue.
		acbInfo = new AcbInfo(
					"bgmShop",
					33,
					string.Empty,
					"bgmShop.acb",
					"bgmShop.awb",
					"c702b1f7-1a54-471c-9fb9-cd8ecf272515");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm_shop",
					0,
					string.Empty)
					);

		// Sheet id 34, with one cue.
		acbInfo = new AcbInfo(
					"bgmSkitAfter",
					34,
					string.Empty,
					"bgmSkitAfter.acb",
					"bgmSkitAfter.awb",
					"0c120e04-8cf7-4675-8c6e-5bfba1906f9a");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm_skit_after",
					0,
					string.Empty)
					);

		// Sheet id 35, with one cue.
		acbInfo = new AcbInfo(
					"bgmSkitBefore",
					35,
					string.Empty,
					"bgmSkitBefore.acb",
					"bgmSkitBefore.awb",
					"3bc5a77d-4f81-4da3-9698-4b89280a3e93");
		acfInfo.acbInfoList.Add(acbInfo);

		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"bgm_skit_before",
					0,
					string.Empty)
					);

		// Sheet id 36, with 71 cues at keys 0 to 70. Names are "se" plus three digits but skip
		// se057 to se059 and se065 to se069. The offset between name number and key therefore
		// changes twice: number minus 1 up to se056, minus 4 for se060 to se064, and minus 9 from
		// se070 on.
		acbInfo = new AcbInfo(
					"SE",
					36,
					string.Empty,
					"SE.acb",
					"SE.awb",
					"83bcf151-4f89-4e0b-83a9-c8f2dea28fbc");
		acfInfo.acbInfoList.Add(acbInfo);

		// First of the run where key = number − 1: se001 at 0, and se010 at 9.
		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"se001",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"se002",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"se003",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"se004",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"se005",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"se006",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"se007",
					6,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"se008",
					7,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					8, 
					new CueInfo(
					"se009",
					8,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					9, 
					new CueInfo(
					"se010",
					9,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					10, 
					new CueInfo(
					"se011",
					10,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					11, 
					new CueInfo(
					"se012",
					11,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					12, 
					new CueInfo(
					"se013",
					12,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					13, 
					new CueInfo(
					"se014",
					13,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					14, 
					new CueInfo(
					"se015",
					14,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					15, 
					new CueInfo(
					"se016",
					15,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					16, 
					new CueInfo(
					"se017",
					16,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					17, 
					new CueInfo(
					"se018",
					17,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					18, 
					new CueInfo(
					"se019",
					18,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					19, 
					new CueInfo(
					"se020",
					19,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					20, 
					new CueInfo(
					"se021",
					20,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					21, 
					new CueInfo(
					"se022",
					21,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					22, 
					new CueInfo(
					"se023",
					22,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					23, 
					new CueInfo(
					"se024",
					23,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					24, 
					new CueInfo(
					"se025",
					24,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					25, 
					new CueInfo(
					"se026",
					25,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					26, 
					new CueInfo(
					"se027",
					26,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					27, 
					new CueInfo(
					"se028",
					27,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					28, 
					new CueInfo(
					"se029",
					28,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					29, 
					new CueInfo(
					"se030",
					29,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					30, 
					new CueInfo(
					"se031",
					30,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					31, 
					new CueInfo(
					"se032",
					31,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					32, 
					new CueInfo(
					"se033",
					32,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					33, 
					new CueInfo(
					"se034",
					33,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					34, 
					new CueInfo(
					"se035",
					34,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					35, 
					new CueInfo(
					"se036",
					35,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					36, 
					new CueInfo(
					"se037",
					36,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					37, 
					new CueInfo(
					"se038",
					37,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					38, 
					new CueInfo(
					"se039",
					38,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					39, 
					new CueInfo(
					"se040",
					39,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					40, 
					new CueInfo(
					"se041",
					40,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					41, 
					new CueInfo(
					"se042",
					41,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					42, 
					new CueInfo(
					"se043",
					42,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					43, 
					new CueInfo(
					"se044",
					43,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					44, 
					new CueInfo(
					"se045",
					44,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					45, 
					new CueInfo(
					"se046",
					45,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					46, 
					new CueInfo(
					"se047",
					46,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					47, 
					new CueInfo(
					"se048",
					47,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					48, 
					new CueInfo(
					"se049",
					48,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					49, 
					new CueInfo(
					"se050",
					49,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					50, 
					new CueInfo(
					"se051",
					50,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					51, 
					new CueInfo(
					"se052",
					51,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					52, 
					new CueInfo(
					"se053",
					52,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					53, 
					new CueInfo(
					"se054",
					53,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					54, 
					new CueInfo(
					"se055",
					54,
					string.Empty)
					);
		// se056 at 55, the last cue where key equals number minus one.
		acbInfo.cueInfoList.Add(
					55, 
					new CueInfo(
					"se056",
					55,
					string.Empty)
					);
		// se060 at key 56, the first after the gap; keys stay contiguous while names jump.
		acbInfo.cueInfoList.Add(
					56, 
					new CueInfo(
					"se060",
					56,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					57, 
					new CueInfo(
					"se061",
					57,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					58, 
					new CueInfo(
					"se062",
					58,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					59, 
					new CueInfo(
					"se063",
					59,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					60, 
					new CueInfo(
					"se064",
					60,
					string.Empty)
					);
		// se070 at 61, after the second gap. From here, key = number − 9.
		acbInfo.cueInfoList.Add(
					61, 
					new CueInfo(
					"se070",
					61,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					62, 
					new CueInfo(
					"se071",
					62,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					63, 
					new CueInfo(
					"se072",
					63,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					64, 
					new CueInfo(
					"se073",
					64,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					65, 
					new CueInfo(
					"se074",
					65,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					66, 
					new CueInfo(
					"se075",
					66,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					67, 
					new CueInfo(
					"se076",
					67,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					68, 
					new CueInfo(
					"se077",
					68,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					69, 
					new CueInfo(
					"se078",
					69,
					string.Empty)
					);
		// se079 at 70 = 79 − 9, the last SE cue, bringing the sheet to 71 entries.
		acbInfo.cueInfoList.Add(
					70, 
					new CueInfo(
					"se079",
					70,
					string.Empty)
					);

		// Sheet id 37, the last sheet. acbInfoList holds 38 entries once it is added.
		acbInfo = new AcbInfo(
					"JINGLE",
					37,
					string.Empty,
					"JINGLE.acb",
					"JINGLE.awb",
					"5745dfb3-4590-49ef-9a72-0be9e6e9d0ee");
		acfInfo.acbInfoList.Add(acbInfo);

		// Eight cues, jingle001 to jingle008, each at key number − 1, with no gaps.
		acbInfo.cueInfoList.Add(
					0, 
					new CueInfo(
					"jingle001",
					0,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					1, 
					new CueInfo(
					"jingle002",
					1,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					2, 
					new CueInfo(
					"jingle003",
					2,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					3, 
					new CueInfo(
					"jingle004",
					3,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					4, 
					new CueInfo(
					"jingle005",
					4,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					5, 
					new CueInfo(
					"jingle006",
					5,
					string.Empty)
					);
		acbInfo.cueInfoList.Add(
					6, 
					new CueInfo(
					"jingle007",
					6,
					string.Empty)
					);
		// Final entry, at key 7. The method ends here with acfInfo fully built; nothing is
		// returned, and callers read the result through the static field.
		acbInfo.cueInfoList.Add(
					7, 
					new CueInfo(
					"jingle008",
					7,
					string.Empty)
					);

	}
}
