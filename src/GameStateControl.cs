/*
 * Holds the player's lasting game state (unlocked cosmetic items, the equipped item per slot,
 * starfish currency, scores, present and rating counters) and connects it to web portals and
 * Google Play Games. Start picks the distribution, starts the portal handshake, builds the item
 * and achievement catalogs from the prefab references, then calls Load, which maps saved ids back
 * onto those catalogs; if nothing is unlocked afterwards it seeds defaults and saves. Save and
 * Load turn the state into a BinaryFormatter blob stored as base64 text in PlayerPrefs.
 * Achievements sit in a static list, so the static unlock and increment methods can mark them
 * without an instance and forward medals to the Newgrounds page through browser calls. Rewarded
 * ads, leaderboard posts and the Kongregate login callback also read or change this state.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// One component owns both the catalogs and the save state, and several members are static, so the
/// static achievement helpers and the Kongregate fields work across scene loads and without a
/// reference to this instance.
/// </summary>
public class GameStateControl : MonoBehaviour {
	public Score						score;
	public GUIEvents					gui;
	/// <summary>
	/// Master catalog of every cosmetic item, rebuilt in Start. Each entry's position equals its id
	/// (entry 0 sets none and the code treats it as 0, entries 1 to 82 follow in order), and Start
	/// and Load rely on that when they index it or look items up by id.
	/// </summary>
	public List<UnlockableItem>			AllAvailableItems;
	/// <summary>
	/// Items the player owns. Load rebuilds it from saved ids, and Save writes only the ids back,
	/// so each entry must be an object from AllAvailableItems for the id round trip to hold.
	/// </summary>
	public List<UnlockableItem>			UnlockedItems;
	/// <summary>
	/// Static so that UnlockAchievementByName, IncrementAchievementByName and DisplayAchievement
	/// can reach it. Start replaces it with a fresh list, so in-memory progress that was not saved
	/// is lost when another instance starts; Load then restores the saved progress into the new
	/// list.
	/// </summary>
	public static List<BFAchievement>	AllAchievements;
	/// <summary>
	/// Set from the loaded level name in Start, so other code can tell which scene was last loaded.
	/// </summary>
	public static string				lastLoadedLevelName;
	public int							endlessHighScore;
	public int							maxLevel;
	public int							starfishCount;
	public int							currentHatId;
	public int							currentClothingId;
	public int							currentGlassesId;
	public int							currentBeardId;
	public int							currentAccessoireId;
	public string						signedInUserName;
	/// <summary>
	/// Set to true only at the very end of Start, after loading, defaults, login and the item
	/// achievement check, so other code can wait on it before it reads the state.
	/// </summary>
	public bool							isInitialized;
	/// <summary>
	/// Saved and restored. Start tries to sign in again when it is true; LoginToGooglePlay changes
	/// it only when a caller object is passed in.
	/// </summary>
	public bool							userWasLoggedInToGP;
	/// <summary>
	/// The three prize slots start at -1 and are saved and restored exactly as they are, with no
	/// remapping in Load.
	/// </summary>
	public int							prize1Id						=	-1;
	public int							prize2Id						=	-1;
	public int							prize3Id						=	-1;
	/// <summary>
	/// Starfish cost of one gamble. Start also uses it for the starting balance: gambleFee * 2 =
	/// 200 starfish on a fresh save.
	/// </summary>
	public readonly int					gambleFee						=	100;
	// Present vars
	public bool							presentNotifcationsEnabled;
	public string						lastModeName;
	/// <summary>
	/// Saved and restored as is. On a fresh save Start sets it to Time.time - 10, a moment before
	/// startup on Time.time's clock.
	/// </summary>
	public double						presentAvailableTime;
	/// <summary>
	/// Starts at 5 on a fresh save; otherwise it comes from the saved data.
	/// </summary>
	public int							currentPresentDelay;
	/// <summary>
	/// Paired with lastRatingDeaths and userHasRated; all three are only stored and restored here.
	/// </summary>
	public int							numberOfDeaths;
	public int							lastRatingDeaths;
	public bool							userHasRated;

	/// <summary>
	/// Static and set at the top of every Start. All the portal branches in Start, in the
	/// achievement helpers and in PostLeaderBoardScore switch on this value.
	/// </summary>
	public static WebDistribution		distribution;
	/// <summary>
	/// Static flag set by OnKongregateAPILoaded. Start checks it so the Kongregate handshake is not
	/// repeated once a callback has arrived, since statics outlive scene loads.
	/// </summary>
	public static bool					isKongregate;
	public static string				kongUsername					=	"Guest";
	public static int					kongUserId;
	/// <summary>
	/// Filled from the third field of the Kongregate user info string in OnKongregateAPILoaded.
	/// </summary>
	public static string				kongGameAuthToken				=	string.Empty;
	/// <summary>
	/// Static scratch object. Save overwrites it with a new SaveData each time, and Load replaces
	/// it with whatever it deserializes.
	/// </summary>
	private static SaveData				sd;
	/// <summary>
	/// Assigned only in the Newgrounds branch of Start, and read only by the Newgrounds branch of
	/// PostLeaderBoardScore.
	/// </summary>
	private string						leaderBoardId;

	#region ObjectReferences
	//Hats
	public GameObject					topHat;
	public GameObject					redHat;
	public GameObject					hair;
	public GameObject					suit;
	public GameObject					sunglasses;
	public GameObject					moustache;
	public GameObject					umbrella;
	public GameObject					baseballCap;
	public GameObject					baseballBat;
	public GameObject					rifle;
	public GameObject					goldfishglass;
	public GameObject					coffee;
	public GameObject					fullbeard;
	public GameObject					kissmouth;
	public GameObject					walrusmouth;
	public GameObject					unshaven;
	public GameObject					goldchain;
	public GameObject					hipsterglasses;
	public GameObject					nightvision;
	public GameObject					monocle;
	public GameObject					dealwithit;
	public GameObject					undershirt;
	public GameObject					uniform;
	public GameObject					soldierhelmet;
	public GameObject					mohawk;

	/// <summary>
	/// Shared prefab for the five "no item" entries at the head of the catalog, so picking "none"
	/// in any slot still has a prefab to show.
	/// </summary>
	public GameObject					noItem;
	/// <summary>
	/// The three consolation prefabs back catalog entries of type Consolation, which are prize
	/// outcomes worth bonus starfish rather than wearable items.
	/// </summary>
	public GameObject					consolationx10;
	public GameObject					consolationx25;
	public GameObject					consolationx50;
	public GameObject					pointyMoustache;
	public GameObject					hamburger;
	public GameObject					gamepad;
	public GameObject					clownNose;
	public GameObject					strangeHair;
	public GameObject					roundGlasses;
	public GameObject					beerStein;
	public GameObject					traditionalHat;
	public GameObject					lederhosen;
	public GameObject					tattoos;
	public GameObject					hypnoEyes;
	public GameObject					pirateHat;
	public GameObject					fancyShirt;
	public GameObject					eyePatch;
	public GameObject					cutlass;
	public GameObject					anchor;
	public GameObject					iceCream;
	public GameObject					smartphone;
	public GameObject					rabbitTeeth;
	public GameObject					flanelShirt;
	public GameObject					tacticalSunglasses;
	public GameObject					scoutingDevice;
	public GameObject					number1Glove;
	public GameObject					beanie;
	public GameObject					emoHair;
	public GameObject					headphones;
	public GameObject					bunnyEars;
	public GameObject					rocket;
	public GameObject					windUpKey;
	public GameObject					smile;
	public GameObject					pigNose;
	public GameObject					wheatStraw;
	public GameObject					pipe;
	public GameObject					tuxedo;
	public GameObject					sportyShirt;
	public GameObject					hawaiiShirt;
	public GameObject					bubblegum;
	public GameObject					plateArmor;
	public GameObject					medievalHelmet;
	public GameObject					thiefMask;
	public GameObject					fancyHat;
	public GameObject					waistBag;
	public GameObject					elephantTrunk;
	public GameObject					partyGlasses;
	public GameObject					divingMask;
	public GameObject					devilHorns;
	public GameObject					boomBox;
	public GameObject					FOTY;
	public GameObject					maintenanceHatch;
	public GameObject					haloHat;
	#endregion

	/// <summary>
	/// Order matters here. The catalogs must exist before Load, because Load looks saved item and
	/// achievement ids up in them, and defaults must be written before the Google Play login and
	/// the item achievement check, which read the flags and the unlocked list.
	/// </summary>
	void Start() {
		
		// Setup
		distribution										=		WebDistribution.Kongregate;

		#region Distribution handling
		// distribution was assigned on the line before, so which of these branches runs depends
		// entirely on that assignment. NG.connect is a function on the hosting page, called with
		// the app id and key strings.
		if (distribution == WebDistribution.Newgrounds) {
		
			Application.ExternalCall(
				"NG.connect", 
				new object[] { 
					"YOUR_NEWGROUNDS_APP_ID", 
					"YOUR_NEWGROUNDS_ENCRYPTION_KEY"
				}
			);
			// Leaderboard name that PostLeaderBoardScore passes to NG.postScore.
			leaderBoardId											=	"Endless Mode";
		} 
		// The isKongregate check skips the handshake after a callback has already set the static
		// flag, for example when Start runs again in a later scene.
		if (distribution == WebDistribution.Kongregate && !isKongregate) {
            Application.ExternalCall("console.log", new object[] { "Trying to login to Kongregate.." });
            // Runs script in the hosting page. If the page's Unity support object exists, initAPI
            // is given a GameObject name and a method name, and the page is expected to send the
            // user info back to OnKongregateAPILoaded on that object, so this component has to sit
            // on a GameObject with that exact name for the callback to land. If the object is
            // missing, only a console line is written and isKongregate stays false.
            Application.ExternalEval(
				"if(typeof(kongregateUnitySupport) != 'undefined'){ " +
				"console.log('Found Unity Support'); " +
				"kongregateUnitySupport.initAPI('Scene Scripts', 'OnKongregateAPILoaded');} else {" +
				"console.log('Did not find Unity Support!'); };"
			);
		}
		#endregion

		lastLoadedLevelName										=	Application.loadedLevelName;
		// Stops the device screen from dimming or sleeping while the game runs.
		Screen.sleepTimeout										=	SleepTimeout.NeverSleep;

		#region All available unlockable items setup
		// Entries that set no type take UnlockableType's default value; the hat entries all leave
		// it out. Keep ids unique and equal to list positions, since saves store only the id and
		// Start takes the first five entries by index.
		AllAvailableItems = new List<UnlockableItem> {
			new UnlockableItem {
				// This first entry sets no id; the code treats it as id 0, the default for
				// currentClothingId in Start and Load.
				name												=	"noClothing",
				DisplayName											=	"No Clothing",
				associatedPrefab									=	noItem,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	1,
				name												=	"noHat",
				DisplayName											=	"No Hat",
				associatedPrefab									=	noItem
			},
			new UnlockableItem {
				id													=	2,
				name												=	"noGlasses",
				DisplayName											=	"No Glasses",
				associatedPrefab									=	noItem,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	3,
				name												=	"noBeard",
				DisplayName											=	"No Beard",
				associatedPrefab									=	noItem,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	4,
				name												=	"noAccessoire",
				DisplayName											=	"No Accessoire",
				associatedPrefab									=	noItem,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	5,
				name												=	"tophat",
				DisplayName											=	"Top Hat",
				associatedPrefab									=	topHat
			},
			new UnlockableItem {
				id													=	6,
				name												=	"redhat",
				DisplayName											=	"Fedora",
				associatedPrefab									=	redHat
			},
			new UnlockableItem {
				id													=	7,
				name												=	"hair",
				DisplayName											=	"Hair",
				associatedPrefab									=	hair
			},
			new UnlockableItem {
				id													=	8,
				name												=	"suit",
				DisplayName											=	"Suit",
				associatedPrefab									=	suit,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	9,
				name												=	"consolationx10",
				DisplayName											=	"10 Bonus Starfish",
				associatedPrefab									=	consolationx10,
				type                                                =   UnlockableType.Consolation
			},
			new UnlockableItem {
				id													=	10,
				name												=	"consolationx25",
				DisplayName											=	"25 Bonus Starfish",
				associatedPrefab									=	consolationx25,
				type                                                =   UnlockableType.Consolation
			},
			new UnlockableItem {
				id													=	11,
				name												=	"consolationx50",
				DisplayName											=	"50 Bonus Starfish",
				associatedPrefab									=	consolationx50,
				type                                                =   UnlockableType.Consolation
			},
			new UnlockableItem {
				id													=	12,
				name												=	"sunglasses",
				DisplayName											=	"Sunglasses",
				associatedPrefab									=	sunglasses,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	13,
				name												=	"moustache",
				DisplayName											=	"Moustache",
				associatedPrefab									=	moustache,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	14,
				name												=	"umbrella",
				DisplayName											=	"Umbrella",
				associatedPrefab									=	umbrella,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	15,
				name												=	"baseballCap",
				DisplayName											=	"Baseball Cap",
				associatedPrefab									=	baseballCap
			},
			new UnlockableItem {
				id													=	16,
				name												=	"baseballBat",
				DisplayName											=	"Baseball Bat",
				associatedPrefab									=	baseballBat,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	17,
				name												=	"coffee",
				DisplayName											=	"Coffee Mug",
				associatedPrefab									=	coffee,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	18,
				name												=	"fullbeard",
				DisplayName											=	"Full beard",
				associatedPrefab									=	fullbeard,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	19,
				name												=	"kissmouth",
				DisplayName											=	"Red Lips",
				associatedPrefab									=	kissmouth,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	20,
				name												=	"unshaven",
				DisplayName											=	"Unshaven",
				associatedPrefab									=	unshaven,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	21,
				name												=	"goldchain",
				DisplayName											=	"Gold Chain",
				associatedPrefab									=	goldchain,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	22,
				name												=	"undershirt",
				DisplayName											=	"Old Undershirt",
				associatedPrefab									=	undershirt,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	23,
				name												=	"hipsterglasses",
				DisplayName											=	"Hipster Glasses",
				associatedPrefab									=	hipsterglasses,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	24,
				name												=	"dealwithit",
				DisplayName											=	"Deal with it.",
				associatedPrefab									=	dealwithit,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	25,
				name												=	"soldierhelmet",
				DisplayName											=	"Soldier Helmet",
				associatedPrefab									=	soldierhelmet
			},
			new UnlockableItem {
				id													=	26,
				name												=	"mohawk",
				DisplayName											=	"Mohawk",
				associatedPrefab									=	mohawk
			},
			new UnlockableItem {
				id													=	27,
				name												=	"monocle",
				DisplayName											=	"Monocle",
				associatedPrefab									=	monocle,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	28,
				name												=	"nightvision",
				DisplayName											=	"Night Vision",
				associatedPrefab									=	nightvision,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	29,
				name												=	"uniform",
				DisplayName											=	"Uniform",
				associatedPrefab									=	uniform,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id                                                  =   30,
				name												=	"walrusmouth",
				DisplayName											=	"Walrus Mouth",
				associatedPrefab									=	walrusmouth,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	31,
				name												=	"goldfishglass",
				DisplayName											=	"Goldfish Bowl",
				associatedPrefab									=	goldfishglass,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	32,
				name												=	"rifle",
				DisplayName											=	"Rifle",
				associatedPrefab									=	rifle,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	33,
				name												=	"pointyMoustache",
				DisplayName											=	"Pointy Moustache",
				associatedPrefab									=	pointyMoustache,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	34,
				name												=	"hamburger",
				DisplayName											=	"Hamburger",
				associatedPrefab									=	hamburger,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	35,
				name												=	"gamepad",
				DisplayName											=	"Gamepad",
				associatedPrefab									=	gamepad,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	36,
				name												=	"clownNose",
				DisplayName											=	"Clown Nose",
				associatedPrefab									=	clownNose,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	37,
				name												=	"strangeHair",
				DisplayName											=	"Strange Hair",
				associatedPrefab									=	strangeHair
			},
			new UnlockableItem {
				id													=	38,
				name												=	"roundGlasses",
				DisplayName											=	"Round Glasses",
				associatedPrefab									=	roundGlasses,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	39,
				name												=	"beerstein",
				DisplayName											=	"Beer Stein",
				associatedPrefab									=	beerStein,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	40,
				name												=	"traditionalHat",
				DisplayName											=	"Traditional Hat",
				associatedPrefab									=	traditionalHat
			},
			new UnlockableItem {
				id													=	41,
				name												=	"lederhosen",
				DisplayName											=	"Lederhosen",
				associatedPrefab									=	lederhosen,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	42,
				name												=	"tattoos",
				DisplayName											=	"Rad Tattoos",
				associatedPrefab									=	tattoos,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	43,
				name												=	"hypnoEyes",
				DisplayName											=	"Hypno Eyes",
				associatedPrefab									=	hypnoEyes,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	44,
				name												=	"pirateHat",
				DisplayName											=	"Pirate Hat",
				associatedPrefab									=	pirateHat
			},
			new UnlockableItem {
				id													=	45,
				name												=	"fancyShirt",
				DisplayName											=	"Fancy Shirt",
				associatedPrefab									=	fancyShirt,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	46,
				name												=	"eyePatch",
				DisplayName											=	"Eyepatch",
				associatedPrefab									=	eyePatch,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	47,
				name												=	"cutlass",
				DisplayName											=	"Cutlass",
				associatedPrefab									=	cutlass,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	48,
				name												=	"iceCream",
				DisplayName											=	"Ice Cream",
				associatedPrefab									=	iceCream,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	49,
				name												=	"anchor",
				DisplayName											=	"Anchor",
				associatedPrefab									=	anchor,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	50,
				name												=	"smartphone",
				DisplayName											=	"Smartphone",
				associatedPrefab									=	smartphone,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	51,
				name												=	"rabbitTeeth",
				DisplayName											=	"Rabbit Teeth",
				associatedPrefab									=	rabbitTeeth,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	52,
				name												=	"flanelShirt",
				DisplayName											=	"Flanel Shirt",
				associatedPrefab									=	flanelShirt,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	53,
				name												=	"tacticalSunglasses",
				DisplayName											=	"Tactical Sunglasses",
				associatedPrefab									=	tacticalSunglasses,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	54,
				name												=	"scoutingDevice",
				DisplayName											=	"Scouting Device",
				associatedPrefab									=	scoutingDevice,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	55,
				name												=	"number1Glove",
				DisplayName											=	"#1 Glove",
				associatedPrefab									=	number1Glove,
				type                                                =   UnlockableType.Accessoire
			},
			new UnlockableItem {
				id													=	56,
				name												=	"beanie",
				DisplayName											=	"Beanie",
				associatedPrefab									=	beanie
			},
			new UnlockableItem {
				id													=	57,
				name												=	"headphones",
				DisplayName											=	"Headphones",
				associatedPrefab									=	headphones
			},
			new UnlockableItem {
				id													=	58,
				name												=	"bunnyEars",
				DisplayName											=	"Bunny Ears",
				associatedPrefab									=	bunnyEars
			},
			new UnlockableItem {
				id													=	59,
				name												=	"emoHair",
				DisplayName											=	"Emotional Haircut",
				associatedPrefab									=	emoHair
			},
			new UnlockableItem {
				id													=	60,
				name												=	"rocket",
				DisplayName											=	"Rocket",
				associatedPrefab									=	rocket
			},
			new UnlockableItem {
				id													=	61,
				name												=	"windUpKey",
				DisplayName											=	"Wind-Up Key",
				associatedPrefab									=	windUpKey
			},
			new UnlockableItem {
				id													=	62,
				name												=	"pigNose",
				DisplayName											=	"Pig Nose",
				associatedPrefab									=	pigNose,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	63,
				name												=	"smile",
				DisplayName											=	"Smile",
				associatedPrefab									=	smile,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	64,
				name												=	"wheatStraw",
				DisplayName											=	"Wheat Straw",
				associatedPrefab									=	wheatStraw,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	65,
				name												=	"pipe",
				DisplayName											=	"Bubble Pipe",
				associatedPrefab									=	pipe,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	66,
				name												=	"tuxedo",
				DisplayName											=	"Tuxedo",
				associatedPrefab									=	tuxedo,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	67,
				name												=	"sportyShirt",
				DisplayName											=	"Sporty Shirt",
				associatedPrefab									=	sportyShirt,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	68,
				name												=	"plateArmor",
				DisplayName											=	"Plate Armor",
				associatedPrefab									=	plateArmor,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	69,
				name												=	"hawaiiShirt",
				DisplayName											=	"Hawaii Shirt",
				associatedPrefab									=	hawaiiShirt,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	70,
				name												=	"waistBag",
				DisplayName											=	"Waist Bag",
				associatedPrefab									=	waistBag,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	71,
				name												=	"medievalHelmet",
				DisplayName											=	"Medieval Helmet",
				associatedPrefab									=	medievalHelmet
			},
			new UnlockableItem {
				id													=	72,
				name												=	"fancyHat",
				DisplayName											=	"Fancy Hat",
				associatedPrefab									=	fancyHat
			},
			new UnlockableItem {
				id													=	73,
				name												=	"thiefMask",
				DisplayName											=	"Thief Mask",
				associatedPrefab									=	thiefMask,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	74,
				name												=	"bubblegum",
				DisplayName											=	"Bubblegum",
				associatedPrefab									=	bubblegum,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	75,
				name												=	"devilHorns",
				DisplayName											=	"Devil's Horns",
				associatedPrefab									=	devilHorns
			},
			new UnlockableItem {
				id													=	76,
				name												=	"partyGlasses",
				DisplayName											=	"Party Glasses",
				associatedPrefab									=	partyGlasses,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	77,
				name												=	"divingMask",
				DisplayName											=	"Diving Mask",
				associatedPrefab									=	divingMask,
				type                                                =   UnlockableType.Glasses
			},
			new UnlockableItem {
				id													=	78,
				name												=	"elephantTrunk",
				DisplayName											=	"Elephant Trunk",
				associatedPrefab									=	elephantTrunk,
				type                                                =   UnlockableType.Beard
			},
			new UnlockableItem {
				id													=	79,
				name												=	"haloHat",
				DisplayName											=	"Halo Hat",
				associatedPrefab									=	haloHat
			},
			new UnlockableItem {
				id													=	80,
				name												=	"maintenanceHatch",
				DisplayName											=	"Maintenance Hatch",
				associatedPrefab									=	maintenanceHatch,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	81,
				name												=	"FOTY",
				DisplayName											=	"FOTY Banderole",
				associatedPrefab									=	FOTY,
				type                                                =   UnlockableType.Clothing
			},
			new UnlockableItem {
				id													=	82,
				name												=	"boomBox",
				DisplayName											=	"Boombox",
				associatedPrefab									=	boomBox,
				type                                                =   UnlockableType.Accessoire
			}
		};
		#endregion

		#region All available achievements (incl. Newgrounds)
		// Each achievement appears once per platform, with the same name but a different platform
		// value, and the helpers look it up by name plus platform. The id fields, not list
		// positions, link saved progress back to entries, so ids must stay unique and fixed;
		// itIsAStart carries id 47 out of sequence among the Google Play entries. Only Progress
		// entries set requiredScore.
		AllAchievements = new List<BFAchievement> {
			// Google Play Games
			new BFAchievement {
				// First entry sets no id, so it relies on the field's default when saved data is
				// matched by id.
				name											=	"mineWhisperer",
				displayName										=	"Mine Whisperer",
				platformId										=	"CgkItp-k5f0WEAIQBA",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	1,
				name											=	"crateSmasher",
				displayName										=	"Crate Smasher",
				platformId										=	"CgkItp-k5f0WEAIQBQ",
				platform										=	AchievementPlatform.GooglePlayGames,
				requiredScore									=	50,
				type											= 	AchievementType.Progress
			},
			new BFAchievement {
				id												=	2,
				name											=	"seashellConfusion",
				displayName										=	"Seashell Confusion",
				platformId										=	"CgkItp-k5f0WEAIQBQg",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	3,
				name											=	"savinIt",
				displayName										=	"Savin' it for later",
				platformId										=	"CgkItp-k5f0WEAIQBw",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	4,
				name											=	"pearlCollector",
				displayName										=	"Pearl Collector",
				platformId										=	"CgkItp-k5f0WEAIQCA",
				platform										=	AchievementPlatform.GooglePlayGames,
				requiredScore									=	10,
				type											= 	AchievementType.Progress
			},
			new BFAchievement {
				id												=	5,
				name											=	"noProblem",
				displayName										=	"No Problem",
				platformId										=	"CgkItp-k5f0WEAIQCQ",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	6,
				name											=	"fashionAddict",
				displayName										=	"Fashion Addict",
				platformId										=	"CgkItp-k5f0WEAIQCg",
				platform										=	AchievementPlatform.GooglePlayGames,
				requiredScore									=	10,
				type											= 	AchievementType.Progress
			},
			new BFAchievement {
				id												=	7,
				name											=	"inflatusMaximus",
				displayName										=	"Maximus Inflatus",
				platformId										=	"CgkItp-k5f0WEAIQCw",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	8,
				name											=	"followMe",
				displayName										=	"Follow Me!",
				platformId										=	"CgkItp-k5f0WEAIQDA",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	9,
				name											=	"fooledYou",
				displayName										=	"Fooled you!",
				platformId										=	"CgkItp-k5f0WEAIQDQ",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	10,
				name											=	"floorIsLava",
				displayName										=	"The floor is lava",
				platformId										=	"CgkItp-k5f0WEAIQDg",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	11,
				name											=	"shockingFinish",
				displayName										=	"A shocking end",
				platformId										=	"CgkItp-k5f0WEAIQDw",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	12,
				name											=	"soClose",
				displayName										=	"So close",
				platformId										=	"CgkItp-k5f0WEAIQEA",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	13,
				name											=	"iBelieve",
				displayName										=	"I believe I can fly",
				platformId										=	"CgkItp-k5f0WEAIQEQ",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	14,
				name											=	"floaty",
				displayName										=	"Floaty",
				platformId										=	"CgkItp-k5f0WEAIQEg",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	15,
				name											=	"agentProvocateur",
				displayName										=	"Agent Provocateur",
				platformId										=	"CgkItp-k5f0WEAIQEw",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	16,
				name											=	"boom",
				displayName										=	"Boom",
				platformId										=	"CgkItp-k5f0WEAIQEw",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	17,
				name											=	"efficiency",
				displayName										=	"Efficiency",
				platformId										=	"CgkItp-k5f0WEAIQFg",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	47,
				name											=	"itIsAStart",
				displayName										=	"It is a start",
				platformId										=	"CgkItp-k5f0WEAIQFw",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	18,
				name											=	"feelingIt",
				displayName										=	"Feeling it",
				platformId										=	"CgkItp-k5f0WEAIQGA",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	19,
				name											=	"poser",
				displayName										=	"Poser",
				platformId										=	"CgkItp-k5f0WEAIGQ",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			new BFAchievement {
				id												=	20,
				name											=	"electricBoogaloo",
				displayName										=	"Electric Boogaloo",
				platformId										=	"CgkItp-k5f0WEAIQGg",
				platform										=	AchievementPlatform.GooglePlayGames,
				requiredScore									=	50,
				type											= 	AchievementType.Progress
			},
			new BFAchievement {
				id												=	21,
				name											=	"painfulWin",
				displayName										=	"Painful win",
				platformId										=	"CgkItp-k5f0WEAIQGw",
				platform										=	AchievementPlatform.GooglePlayGames
			},

			new BFAchievement {
				id												=	22,
				name											=	"pennyPincher",
				displayName										=	"Penny Pincher",
				platformId										=	"CgkItp-k5f0WEAIQHa",
				platform										=	AchievementPlatform.GooglePlayGames
			},
			// Newgrounds
			new BFAchievement {
				id												=	23,
				name											=	"mineWhisperer",
				displayName										=	"Mine Whisperer",
				platformId										=	"The Mine Whisperer",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40869_theminewhisperer.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	24,
				name											=	"crateSmasher",
				displayName										=	"Crate Smasher",
				platformId										=	"Crate Smasher",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40870_cratesmasher.jpg",
				platform										=	AchievementPlatform.Newgrounds,
				requiredScore									=	50,
				type											= 	AchievementType.Progress
			},
			new BFAchievement {
				id												=	25,
				name											=	"seashellConfusion",
				displayName										=	"Seashell Confusion",
				platformId										=	"Seashell Confusion",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40871_seashellconfusion.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	26,
				name											=	"savinIt",
				displayName										=	"Savin' it for later",
				platformId										=	"Saving it for later",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40872_savingitforlater.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	27,
				name											=	"pearlCollector",
				displayName										=	"Pearl Collector",
				platformId										=	"Pearl Collector",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40873_pearlcollector.jpg",
				platform										=	AchievementPlatform.Newgrounds,
				requiredScore									=	10,
				type											= 	AchievementType.Progress
			},
			new BFAchievement {
				id												=	28,
				name											=	"noProblem",
				displayName										=	"No Problem",
				platformId										=	"No Problem",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40874_noproblem.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	29,
				name											=	"fashionAddict",
				displayName										=	"Fashion Addict",
				platformId										=	"Fashion Addict",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40875_fashionaddict.jpg",
				platform										=	AchievementPlatform.Newgrounds,
				requiredScore									=	10,
				type											= 	AchievementType.Progress
			},
			new BFAchievement {
				id												=	30,
				name											=	"inflatusMaximus",
				displayName										=	"Maximus Inflatus",
				platformId										=	"Maximus Inflatus",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40876_maximusinflatus.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	31,
				name											=	"followMe",
				displayName										=	"Follow Me!",
				platformId										=	"Follow me",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40877_followme.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	32,
				name											=	"fooledYou",
				displayName										=	"Fooled you!",
				platformId										=	"Fooled you",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40878_fooledyou.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	33,
				name											=	"floorIsLava",
				displayName										=	"The floor is lava",
				platformId										=	"The floor is lava",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40879_thefloorislava.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},

			new BFAchievement {
				id												=	34,
				name											=	"shockingFinish",
				displayName										=	"A shocking end",
				platformId										=	"A shocking end",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40880_ashockingfinish.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	35,
				name											=	"soClose",
				displayName										=	"So close",
				platformId										=	"So close",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40881_soclose.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	36,
				name											=	"iBelieve",
				displayName										=	"I believe I can fly",
				platformId										=	"I believe I can fly",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40882_ibelieveicanfly.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	37,
				name											=	"floaty",
				displayName										=	"Floaty",
				platformId										=	"Floaty",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40883_floaty.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	38,
				name											=	"agentProvocateur",
				displayName										=	"Agent Provocateur",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40884_agentprovocateur.jpg",
				platformId										=	"Agent Provocateur",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	39,
				name											=	"boom",
				displayName										=	"Boom",
				platformId										=	"Boom",
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40885_boom.jpg",
				platform										=	AchievementPlatform.Newgrounds
			},
			new BFAchievement {
				id												=	40,
				name											=	"efficiency",
				displayName										=	"Efficiency",
				platformId										=	"Efficiency",
				platform										=	AchievementPlatform.Newgrounds,
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40885_boom.jpg"
			},
			new BFAchievement {
				id												=	41,
				name											=	"itIsAStart",
				displayName										=	"It is a start",
				platformId										=	"It is a start",
				platform										= 	AchievementPlatform.Newgrounds,
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40910_itisastart.jpg"
			},
			new BFAchievement {
				id												=	42,
				name											=	"feelingIt",
				displayName										=	"Feeling it",
				platformId										=	"Feeling it",
				platform										= 	AchievementPlatform.Newgrounds,
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40911_feelingit.jpg"
			},
			new BFAchievement {
				id												=	43,
				name											=	"poser",
				displayName										=	"Poser",
				platformId										=	"Poser",
				platform										=	AchievementPlatform.Newgrounds,
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40912_poser.jpg"
			},
			new BFAchievement {
				id												=	44,
				name											=	"electricBoogaloo",
				displayName										=	"Electric Boogaloo",
				platformId										=	"Electric Boogaloo",
				platform										=	AchievementPlatform.Newgrounds,
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40917_electricboogaloo.jpg",
				requiredScore									=	50,
				type											= 	AchievementType.Progress
			},
			new BFAchievement {
				id												=	45,
				name											=	"painfulWin",
				displayName										=	"Painful Win",
				platformId										=	"Painful Win",
				platform										=	AchievementPlatform.Newgrounds,
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40918_painfulwin.jpg"
			},
			new BFAchievement {
				id												=	46,
				name											=	"pennyPincher",
				displayName										=	"Penny Pincher",
				platformId										=	"Penny Pincher",
				platform										=	AchievementPlatform.Newgrounds,
				imgURL											=	"http://apifiles.ngfiles.com/medals/40000/40653/40919_pennypincher.jpg"
			}
		};
		#endregion

		// Trying to load last save data from player prefs (if there are any)
		Load();
		// After Load, an empty list means no usable save was found. Load replaces UnlockedItems
		// only when saved data exists, so otherwise the list is still empty here.
		if (UnlockedItems.Count == 0) {

			// First start or new save (after reset?): Equipping the user w/o any items and initializing other components with default values
			UnlockedItems.Add(AllAvailableItems[0]);
			// Entries 1 to 4 are the "none" items for hat, glasses, beard and accessory. These
			// five starting items are why CheckForItemAchievements subtracts 5 from the count.
			UnlockedItems.Add(AllAvailableItems[1]);
			UnlockedItems.Add(AllAvailableItems[2]);
			UnlockedItems.Add(AllAvailableItems[3]);
			UnlockedItems.Add(AllAvailableItems[4]);
			// Time.time - 10 places the first present slightly before now on the game clock.
			presentAvailableTime									=	Time.time - 10;
			presentNotifcationsEnabled								=	true;
			currentPresentDelay										=	5;
			userWasLoggedInToGP										=	true;
			// 2 × 100 = 200 starting starfish.
			starfishCount											=	gambleFee * 2;
			// These ids point at the five "none" items just unlocked, so every slot starts empty.
			// They match the fallbacks Load uses for saves that hold -1.
			currentClothingId										=	0;
			currentHatId											=	1;
			currentGlassesId										=	2;
			currentBeardId											=	3;
			currentAccessoireId										=	4;
			// Saved right away, so the next launch finds BaseData and takes the Load path instead
			// of seeding defaults again.
			Save();
		}

		// If the player was logged in last time, simply reauthenticate him 
		if (userWasLoggedInToGP) LoginToGooglePlay();

		// Process all achievements that deal with unlocking an undefined amount of items
		CheckForItemAchievements();

		// We are done!
		isInitialized = true;
	}

	// Method to show rewarded ad
	public void ShowAd() {

		// pause = true asks the ad system to pause the game while the ad plays. The result goes to
		// HandleShowResultWithReward, which grants starfish only when the ad finishes.
		ShowOptions options = new ShowOptions();
		options.pause = true;
		options.resultCallback = HandleShowResultWithReward;
		// If the rewarded zone is not ready, nothing is shown and the callback never runs, so
		// there is no reward and no failure message.
		if (Advertisement.isReady("rewardedVideoZone")) Advertisement.Show("rewardedVideoZone", options);
	}

	// Save user's game state into player prefs
	public void Save() {

		#region Hard setting of SaveData object fields (-> NO reflection)
		// SaveData is filled field by field instead of serializing this MonoBehaviour. A new
		// instance is made each time, so entries from an earlier save do not carry over.
		sd = new SaveData();
		// Only ids are stored; Load turns them back into catalog objects with a Find on
		// AllAvailableItems.
		foreach (UnlockableItem itm in UnlockedItems)
			sd.UnlockedItemIds.Add(itm.id);

		// Every achievement is written, locked or not, across both platforms, as id plus progress
		// plus unlocked flag. Load matches these records back by id.
		foreach (BFAchievement bfa in AllAchievements) {
			BFAchievementData newSavedAchievementData = new BFAchievementData();
			newSavedAchievementData.id					=	bfa.id;
			newSavedAchievementData.currentScore		=	bfa.currentScore;
			newSavedAchievementData.unlocked			=	bfa.unlocked;

			sd.SavedAchievementData.Add(newSavedAchievementData);
		}

		sd.CurrentClothingId							=	currentClothingId;
		sd.CurrentHatId									=	currentHatId;
		sd.CurrentGlassesId								=	currentGlassesId;
		sd.CurrentBeardId								=	currentBeardId;
		sd.CurrentAccessoireId							=	currentAccessoireId;
		sd.prize1Id										=	prize1Id;
		sd.prize2Id										=	prize2Id;
		sd.prize3Id										=	prize3Id;
		sd.endlessHighScore								=	endlessHighScore;
		sd.maxLevel										=	maxLevel;
		sd.starfishCount								=	starfishCount;
		sd.userWasLoggedInToGP							=	userWasLoggedInToGP;
		// The current level name is stored rather than the lastModeName field, so a save always
		// records the scene it was made in.
		sd.lastModeName									=	Application.loadedLevelName;
		sd.presentAvailableTime							=	presentAvailableTime;
		sd.presentNotifcationsEnabled					=	presentNotifcationsEnabled;
		sd.currentPresentDelay							=	currentPresentDelay;
		sd.numberOfDeaths								=	numberOfDeaths;
		sd.lastRatingDeaths								=	lastRatingDeaths;
		sd.userHasRated									=	userHasRated;
		#endregion

		// Serializing the object
		BinaryFormatter bf = new BinaryFormatter();
		// The formatter writes into memory first, so the bytes can become a base64 string;
		// PlayerPrefs stores strings, not byte arrays.
		MemoryStream ms = new MemoryStream();
		bf.Serialize(ms, sd);
		ms.Position = 0L;

		#region Saving data on player prefs
		// The whole state lives under one PlayerPrefs key, and Load reads the same key. Depending
		// on the platform, PlayerPrefs may hold the value in memory until it writes it out.
		PlayerPrefs.SetString("BaseData", Convert.ToBase64String(ms.ToArray()));
		#endregion

		// Dispose is called after ToArray has copied the bytes, so the string stored above is not
		// affected.
		ms.Dispose();
	}

	// Load player prefs from saved game cache
	public void Load() {

		// An absent key reads as an empty string, so on a first launch this block is skipped and
		// every field keeps its current value. Start then sees an empty UnlockedItems and seeds
		// defaults.
		if (PlayerPrefs.GetString("BaseData") != string.Empty) {

			// Loading & deseriailizing game state object from savestring
			BinaryFormatter bf = new BinaryFormatter();
			// Reverses Save: base64 text back to bytes, then bytes to a SaveData graph. Malformed
			// text or data from an incompatible type layout throws here, and nothing above catches
			// it.
			MemoryStream ms = new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString("BaseData")));
			// The cast assumes the stored graph's root is a SaveData, the type Save writes.
			sd = (SaveData)bf.Deserialize(ms);
			ms.Dispose();

			#region Hard setting of class fields (-> without reflection)
			// Replaces the list outright, so any items assigned in the inspector are dropped once
			// a save exists.
			UnlockedItems = new List<UnlockableItem>();
			foreach (int uId in sd.UnlockedItemIds)
				UnlockedItems.Add(AllAvailableItems.Find(x => {return x.id == uId;}));
			// Find returns the default for an item type (null for a reference type) when an id has
			// no catalog entry, so the catalog must keep every id that a save can contain.
			UnlockedItems.TrimExcess();
			// Each saved record is matched to the catalog entry with the same id. FindIndex
			// returns -1 for an unknown id, and that index is used without a check, so every saved
			// id must still exist in AllAchievements.
			foreach (BFAchievementData ad in sd.SavedAchievementData) {
				int index = AllAchievements.FindIndex(x => x.id == ad.id);
				AllAchievements[index].currentScore = ad.currentScore;
				AllAchievements[index].unlocked = ad.unlocked;
			}

			#region One time routine to populate new component type IDs with default values if coming from a saved game version prior 1.2.0 Google Play release
			// Saves that hold -1 for a slot fall back to the matching "none" item: clothing 0, hat
			// 1, glasses 2, beard 3, accessory 4. For example, a stored CurrentGlassesId of -1
			// gives currentGlassesId = 2, the "noGlasses" entry.
			currentClothingId						=	sd.CurrentClothingId != -1		?	sd.CurrentClothingId	:	0;
			currentHatId							=	sd.CurrentHatId != -1			?	sd.CurrentHatId			:	1;
			currentGlassesId						=	sd.CurrentGlassesId != -1		?	sd.CurrentGlassesId		:	2;
			currentBeardId							=	sd.CurrentBeardId != -1			?	sd.CurrentBeardId		:	3;
			currentAccessoireId						=	sd.CurrentAccessoireId != -1	?	sd.CurrentAccessoireId	:	4;
			#endregion
			prize1Id								=	sd.prize1Id;
			prize2Id								=	sd.prize2Id;
			prize3Id								=	sd.prize3Id;
			// A save with no stored mode name defaults to "Main".
			lastModeName							=	sd.lastModeName != null ?	sd.lastModeName			:	"Main";
			endlessHighScore						=	sd.endlessHighScore;
			maxLevel								=	sd.maxLevel;
			starfishCount							=	sd.starfishCount;
			presentAvailableTime					=	sd.presentAvailableTime;
			presentNotifcationsEnabled				=	sd.presentNotifcationsEnabled;
			currentPresentDelay						=	sd.currentPresentDelay;
			numberOfDeaths							=	sd.numberOfDeaths;
			lastRatingDeaths						=	sd.lastRatingDeaths;
			userHasRated							=	sd.userHasRated;
			userWasLoggedInToGP						=	sd.userWasLoggedInToGP;
			#endregion
		}
	}
		
	// Get unix time stamp
	public static double getUnixTimestamp () {

		// The epoch is built with DateTimeKind.Utc and compared with UtcNow, so the time zone does
		// not change the result.
		DateTime unixEpoch									=	new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Seconds since 1970-01-01 UTC, with a fractional part; one minute and a half after the
		// epoch would return 90.0.
		return (DateTime.UtcNow - unixEpoch).TotalSeconds;
	}

	// Achievement-related actions
	public void CheckForItemAchievements() {

		// Subtracts the five "none" items every fresh save starts with. 15 unlocked items gives 15
		// - 5 = 10 and unlocks the achievement; 14 gives 9 and does nothing. Start calls this on
		// each launch, so reaching the count is enough even if the unlock was missed earlier.
		if (UnlockedItems.Count - 5 >= 10) UnlockAchievementByName("fashionAddict");
	}

	// Reward callback (both Gambling & Banner)
	void HandleShowResultWithReward (ShowResult result) {

		// Only a fully watched ad pays out; skipped and failed ads are just logged.
		switch (result) {
		case ShowResult.Finished:
			Debug.Log("The ad was successfully completed. Rewarding the player...");
			// Fixed reward of 20 starfish per finished ad, added directly to the balance.
			starfishCount											+=	20;
			// The balance changes before the score display and gambling button are refreshed, so
			// the UI shows the new total.
			score.UpdateStarfishCount(true);
			gui.DisplayPachinkoWinGUI();
			gui.SwitchToTipText();
			gui.UpdateGamblingButton();
			// Saved immediately, so the reward survives a quit straight after the ad.
			Save();
			break;
		// Skipped and Failed leave starfishCount and the UI untouched.
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	// Unlock achievement with unumerated amount of triggers
	public static void UnlockAchievementByName (string name) {

		// Only Newgrounds maps to a platform here. For any other distribution ap stays None and
		// the method returns without touching any achievement.
		AchievementPlatform ap									=	AchievementPlatform.None;
		if (distribution == WebDistribution.Newgrounds) ap = AchievementPlatform.Newgrounds;
		if (ap != AchievementPlatform.None) {

			// Looks the achievement up by its internal name on the active platform, so the same
			// name finds the Newgrounds copy and not the Google Play one. A name with no match is
			// ignored.
			int index = AllAchievements.FindIndex(x => { return x.name == name && x.platform == ap; });
			if (index != -1) {

				// Uploading a (first time complete) achievement to Newgrounds & displaying it
				bool IsNew = false; if (distribution == WebDistribution.Newgrounds && !AllAchievements[index].unlocked) IsNew = true;
				// IsNew is decided before this line, so the on-screen popup appears only on the
				// first unlock, while the medal call below runs on every call.
				AllAchievements[index].unlocked						=	true;
				if (distribution == WebDistribution.Newgrounds)
				{
					// Sends the platform-specific medal name to NG.unlockMedal in the hosting
					// page.
					Application.ExternalCall( "NG.unlockMedal", new object[] { AllAchievements[index].platformId });
					// The popup uses DisplayAchievement, which searches the scene for the GUI, so
					// it works from this static method without an instance reference.
					if (IsNew) DisplayAchievement(AllAchievements[index]);
				}
				
				/* Google Play version requires no additional actions */
			}
		}
	}

	// Display an achievement after it has been unlocked (used with Newgrounds load)
	public static void DisplayAchievement (BFAchievement ach) {
		// Static methods have no instance fields, so the GUI is found through the
		// ScreenSpaceCanvas tag instead.
		GUIEvents gui = null;
		// When several objects carry the tag, the loop keeps the component of the last one
		// returned, which may be null if that object has no GUIEvents.
		GameObject[] screenSpace = GameObject.FindGameObjectsWithTag("ScreenSpaceCanvas");
		foreach (GameObject go in screenSpace)
			gui = go.GetComponent<GUIEvents>();

		// With no tagged object, or none that ends up with a GUIEvents, the achievement is not
		// shown, and no error is raised.
		if (gui != null) gui.DisplayNGAchievementGUI(ach);
	}

	// Unlock achievement with multi steps
	public static void IncrementAchievementByName (string name,  int stepsToIncrement) {

		// Same platform choice as UnlockAchievementByName, but the lookup runs even when ap is
		// None, so it then matches only entries whose platform is None.
		AchievementPlatform ap									=	AchievementPlatform.None;
		if (distribution == WebDistribution.Newgrounds) ap = AchievementPlatform.Newgrounds;

		// Progress is capped at requiredScore. With requiredScore 50, currentScore 48 and 5 steps,
		// Min(50, 53) gives 50, which then meets the unlock test below; a call at 50 keeps it at
		// 50.
		int index = AllAchievements.FindIndex(x => { return x.name == name && x.platform == ap; });
		if (index != -1) {
		
			// Increment achievement by user's input (alter this to the game's needs)
			if (AllAchievements[index].currentScore <= AllAchievements[index].requiredScore) AllAchievements[index].currentScore = Math.Min(AllAchievements[index].requiredScore, AllAchievements[index].currentScore + stepsToIncrement);

			// If the result surpasses the required amount of steps to be incremented, upload & display the achievement
			if (AllAchievements[index].currentScore >= AllAchievements[index].requiredScore) {

				// Once the target is reached, every later call enters this block again. IsNew
				// keeps the popup to the first time, while the medal call repeats.
				bool IsNew = false; if (distribution == WebDistribution.Newgrounds && !AllAchievements[index].unlocked) IsNew = true;
				// The entry is marked unlocked on every platform, so Save records it even where no
				// medal is sent.
				AllAchievements[index].unlocked						=	true;
				if (distribution == WebDistribution.Newgrounds)
				{
					// Same page call as in UnlockAchievementByName, sending the Newgrounds medal
					// name.
					Application.ExternalCall( "NG.unlockMedal", new object[] { AllAchievements[index].platformId });
					if (IsNew) DisplayAchievement(AllAchievements[index]);
				}

				/* Google Play version doesn't require any additional steps */
			}
		}
	}

	// Post composed score to online leaderboard
	public void PostLeaderBoardScore (int score) {
		// Newgrounds posts to the board named in Start. No other distribution besides Kongregate
		// is handled, so their scores are not sent anywhere.
		if (distribution == WebDistribution.Newgrounds) {

			Application.ExternalCall("NG.postScore", new object[] { leaderBoardId, score });
		}
		// On Kongregate the score is submitted only after OnKongregateAPILoaded has set
		// isKongregate; before that, each attempt only writes a console line.
		if (distribution == WebDistribution.Kongregate) {

			Application.ExternalCall("console.log", new object[] { "Distribution=Kongregate" });
			if (isKongregate) {

				Application.ExternalCall("console.log", new object[] { "Logged in to Kongregate submitting score" });
				// The score is sent as the "EndlessMode" stat through the page's Kongregate API
				// object.
				Application.ExternalCall("kongregate.stats.submit", new object[] { "EndlessMode" , score });
			} else
				Application.ExternalCall("console.log", new object[] { "Not logged in to Kongregate" });
		}
	}

	// Google Play-related actions
	public void ShowAchievements () {
		// Both UI calls do nothing unless the Social local user is already signed in.
		if (Social.localUser.authenticated) Social.ShowAchievementsUI();	// Display default achievement list from Google Play Player API
	}
	/// <summary>
	/// Opens the platform's default leaderboard UI.
	/// </summary>
	public void ShowLeaderboards () {
		if (Social.localUser.authenticated) Social.ShowLeaderboardUI();		// Displays the Leaderboards that have been defined in GPG +  ID's
	}
	/// <summary>
	/// caller is optional. From Start it is omitted, so a silent sign-in only records the user
	/// name. With a caller, the result is reported through SendMessage, the saved login flag is
	/// updated, and local unlocks are pushed again.
	/// </summary>
	public void LoginToGooglePlay (MonoBehaviour caller = null) {
		// An already signed-in user skips authentication, so no callback runs and caller receives
		// no message.
		if (!Social.localUser.authenticated) {

			// Authenticate to Google Play Games services & do stuff in case of success/failure
			Social.localUser.Authenticate((bool success) => {

				// The callback runs when authentication ends; signedInUserName is set on success
				// whether or not a caller was given.
				if (success) {

					// Set username & display notification to the player that he has successfully logged in
					signedInUserName = Social.localUser.userName;
					// The flag change and the achievement sync sit inside this check, so a sign-in
					// started from Start leaves userWasLoggedInToGP as it was.
					if (caller != null) {

						// Let the caller know that the login has succeeded
						caller.SendMessage("UserLoggedIn");

						// Set Google Play login flag for next startup & unlock all achievements that have been unlocked locally
						userWasLoggedInToGP = true;
						// Replays every locally unlocked achievement through
						// UnlockAchievementByName. That method acts only for Newgrounds, so on
						// other distributions this loop changes nothing.
						foreach (BFAchievement ach in AllAchievements)
							if (ach.unlocked) UnlockAchievementByName(ach.name);
					}
				} else if (caller != null) {

					// Let the caller know that the login has failed
					caller.SendMessage("LoginFailed");

					// Login failed, disable Google Play flag for next startup
					userWasLoggedInToGP = false;
				}
			});
		}
	}
	/// <summary>
	/// Reads the Social API's current sign-in state directly; nothing is cached on this object.
	/// </summary>
	public bool UserIsAuthenticated () {

		// Simply returns false in case the user is not authenticated. true otherwise
		return Social.localUser.authenticated;
	}

	// Kong-related actions
	public void OnKongregateAPILoaded (string userInfoString) {

		// Called by the hosting page through the object and method names given to initAPI in
		// Start. userInfoString is split on '|' and the code reads three fields from it.
		Application.ExternalCall("console.log", new object[] { "Callback from Kongregate" });
		// Set before parsing, so the flag is true even if the string turns out to be malformed.
		isKongregate = true;

		// Split user data string from Kongregate to extract user id, username & authentication token
		string[] srcInfo = userInfoString.Split("|"[0]);

		// Extracting user id, username & auth token
		kongUserId = Convert.ToInt32(srcInfo[0]);
		// The fields are read in order: user id, user name, auth token. A non-numeric first field
		// makes Convert.ToInt32 throw, and fewer than three fields throws an index error before
		// the username and token are set.
		kongUsername = srcInfo[1];
		// Kept in a static so it stays available to later scenes.
		kongGameAuthToken = srcInfo[2];
	}
}
