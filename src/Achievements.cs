/*
 * Tracks game achievements, escape counts and per-item steal counts, keeping them in PlayerPrefs
 * and, for the GameJolt backend, in cloud data and trophies. A Unity singleton creates one
 * GameJoltAchievements backend in Awake and runs its Initialize, and every static entry point goes
 * through Instance to protected Handle methods that forward to that backend. BaseAchievements
 * holds the shared state: a flag per Identity, steal counts keyed by Stealable.Identity, and the
 * escape count. It unlocks count-based achievements itself by calling back into the static
 * DoAchieve. Subclasses override Initialize, Achieve, Save and the viewer methods to add platform
 * calls, and their Initialize and Achieve overrides run the base version so local flags stay
 * current.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class Achievements : Singleton<Achievements> {
	/// <summary>
	/// Each value except Invalid becomes a key of the flag table in Initialize; Invalid (-1) is
	/// never added, so reading or setting it through the indexer throws.
	/// </summary>
	public enum Identity {
		Invalid = -1,
		SkinOfYourTeeth = 1,
		Smashed = 2,
		ClosetClobbering = 3,
		Kleptomaniac = 4,
		PolarBear = 5,
		SafetyFirst = 6,
		VeryOrganized = 7,
		LOOT = 8,
		SevenMinuteThrill = 9,
		TenMinutesOfTerror = 10,
		FoundEmAll = 11,
		SpeedThief = 12,
		ToastToSuccess = 13,
		ItsMyFirstDay = 14,
		PresentFiend = 15,
		SweetToothThief = 16,
		ShrimpOnBBQ = 17,
		DownUnder = 18,
		FlagFinder = 19,
		EggSeeker = 20,
		ChocolateFace = 21,
		Kickstarter = 22,
		ReaperWhatYouSow = 23,
		SoulCollector = 24,
		TrickedNTreated = 25,
		KeepOnGlowing = 26
	}
	
	public interface IAchievements {
		void Initialize();
		
		bool HasAchieved( Identity identity );
		
		void Achieve( Identity identity  );
	}
	
	public class BaseAchievements : IAchievements {
		const int Achievement_KleptomaniacCount = 30;
		
		public const string PlayerPref_EscapeCount = "AchievementData.EscapeCount";
		
		/// <summary>
		/// Loaded from PlayerPrefs in Initialize, and GameJoltAchievements may overwrite it with
		/// the value from cloud data.
		/// </summary>
		private int _escapeCount = 0;
		
		// Achievement states
		private Dictionary<Identity, bool> _achieved = new Dictionary<Identity, bool>();
		
		// Stealable Counts
		private Dictionary<Stealable.Identity, int> _stealCounts = new Dictionary<Stealable.Identity, int>();
		// Seasonal Stealable Counts
		private Dictionary<Stealable.Identity, int> _seasonalCounts = new Dictionary<Stealable.Identity, int>();
		
		public virtual bool userDataLoaded { get { return true; } }
		
		public int escapeCount {
			get {
				return _escapeCount;
			}
			protected set {
				_escapeCount = value;
			}
		}
		protected Dictionary<Stealable.Identity, int> stealCounts {
			get {
				return _stealCounts;
			}
		}
		protected Dictionary<Stealable.Identity, int> seasonalCounts {
			get {
				return _seasonalCounts;
			}
		}
		
		protected static string GetLootedString( Stealable.Identity identity ) {
			return "Looted." + identity.ToString();
		}
		
		/// <summary>
		/// Reading an identity missing from the table throws KeyNotFoundException and setting one
		/// throws UnityException, so Initialize must have run before either.
		/// </summary>
		protected bool this[Identity identity] {
			get { return _achieved[identity]; }
			set { 
				if(!_achieved.ContainsKey(identity))
					throw new UnityException("Achievement Identity doesn't exist! " + identity.ToString());
				_achieved[identity] = value;
			}
		}
		
		
		#region Virtual methods
		
		/// <summary>
		/// Dictionary.Add throws on a key already present, so Initialize can run only once per
		/// instance, and subclasses that read or write flags must call it first.
		/// </summary>
		public virtual void Initialize() {
			_escapeCount = PlayerPrefs.GetInt(PlayerPref_EscapeCount, 0);
			
			_achieved.Add(Identity.SkinOfYourTeeth, false);
			_achieved.Add(Identity.Smashed, false);
			_achieved.Add(Identity.ClosetClobbering, false);
			_achieved.Add(Identity.Kleptomaniac, false);
			_achieved.Add(Identity.PolarBear, false);
			_achieved.Add(Identity.SafetyFirst, false);
			_achieved.Add(Identity.VeryOrganized, false);
			_achieved.Add(Identity.LOOT, false);
			_achieved.Add(Identity.SevenMinuteThrill, false);
			_achieved.Add(Identity.TenMinutesOfTerror, false);
			_achieved.Add(Identity.FoundEmAll, false);
			_achieved.Add(Identity.SpeedThief, false);
			_achieved.Add(Identity.ToastToSuccess, false);
			_achieved.Add(Identity.ItsMyFirstDay, false);
			_achieved.Add(Identity.PresentFiend, false);
			_achieved.Add(Identity.SweetToothThief, false);
			_achieved.Add(Identity.ShrimpOnBBQ, false);
			_achieved.Add(Identity.DownUnder, false);
			_achieved.Add(Identity.FlagFinder, false);
			_achieved.Add(Identity.EggSeeker, false);
			_achieved.Add(Identity.ChocolateFace, false);
			_achieved.Add(Identity.Kickstarter, false);
			_achieved.Add(Identity.ReaperWhatYouSow, false);
			_achieved.Add(Identity.SoulCollector, false);
			_achieved.Add(Identity.TrickedNTreated, false);
			_achieved.Add(Identity.KeepOnGlowing, false);
			
			// Counts come from keys built by GetLootedString, for example "Looted.Goldbar"; a
			// missing key yields 0.
			List<Stealable.Identity> steals = Stealable.GetListOfStealables(false);
			steals.Add(Stealable.Identity.Goldbar);
			foreach( Stealable.Identity iden in steals ) {
				int count = PlayerPrefs.GetInt(GetLootedString(iden), 0);
				_stealCounts.Add(iden, count);
			}
		}
		
		public virtual void Reset( Identity identity ) {
			_achieved[identity] = false;
		}
		
		/// <summary>
		/// Each escape is persisted at once; for example a count of 29 becomes 30, reaches
		/// Achievement_KleptomaniacCount and unlocks Kleptomaniac unless it is already held.
		/// </summary>
		public virtual void DoEscape() {
			escapeCount++;
			PlayerPrefs.SetInt( PlayerPref_EscapeCount, _escapeCount );
			
			Debug.Log("Escape Count: " + _escapeCount);
			
			if(( _escapeCount >= Achievement_KleptomaniacCount ) && !HasAchieved(Identity.Kleptomaniac))
				Achieve(Identity.Kleptomaniac);
		}
		
		public virtual bool isShowingViewer { get { return false; } }
		
		public virtual void ShowViewer() {
		
		}
		
		public virtual void CloseViewer() {
		
		}
		
		/// <summary>
		/// Non-seasonal items and the gold bar use counts preloaded in Initialize. Seasonal items are
		/// loaded from PlayerPrefs lazily on first steal.
		/// </summary>
		public void DoSteal( Stealable.Identity identity ) {
			if(_stealCounts.ContainsKey(identity)) {
				// Increment steal
				_stealCounts[identity]++;

				PlayerPrefs.SetInt(GetLootedString(identity), _stealCounts[identity]);
				
				OnSteal(identity, _stealCounts[identity]);
				
				// Found em' all achievement?
				if(!HasAchieved(Identity.FoundEmAll)) {
					// FoundEmAll needs every preloaded item, the gold bar included, to have at
					// least one steal; a single zero count blocks it. The unlock goes through the
					// static DoAchieve, so the singleton's duplicate check and the backend's
					// platform calls both apply.
					bool trip = true;
					foreach( int count in _stealCounts.Values ) {
						if(count == 0) {
							trip = false;
							break;
						}
					}
					
					if(trip)
						Achievements.DoAchieve(Identity.FoundEmAll);
				}
			}
			else {
				if(!_seasonalCounts.ContainsKey(identity)) {
					int count = PlayerPrefs.GetInt(GetLootedString(identity), 0);
					_seasonalCounts.Add(identity, count);
				}
				
				_seasonalCounts[identity]++;
				
				Debug.Log("Seasonal Steal: " + identity.ToString() + ", " + _seasonalCounts[identity]);
				
				PlayerPrefs.SetInt(GetLootedString(identity), _seasonalCounts[identity]);
				
				// SoulCollector unlocks when the SoulInAJar count reaches 5, for example a stored
				// 4 plus this steal; counts persisted in earlier sessions count toward it.
				if(( identity == Stealable.Identity.SoulInAJar ) && !HasAchieved(Identity.SoulCollector) && ( _seasonalCounts[identity] >= 5 )) {
					Achievements.DoAchieve(Identity.SoulCollector);
				}
			}
		}
		
		protected virtual void OnSteal( Stealable.Identity identity, int count ) {
		
		}
		
		/// <summary>
		/// PlayerPrefs.Save writes the values queued by the SetInt calls in this class to disk.
		/// </summary>
		public virtual void Save() {
			PlayerPrefs.Save();
		}
		
		#endregion
		
		public bool HasAchieved( Identity identity ) {
			return _achieved[identity];
		}
		
		/// <summary>
		/// Sets only the local flag; subclasses add persistence and platform notifications on top.
		/// </summary>
		public virtual void Achieve( Identity identity ) {
			_achieved[identity] = true;
		}
	}
	
	public class GameJoltAchievements : BaseAchievements {
	#region GameJolt Constants
		public const string Achievements_DataTracking = "[Achievements.DataTracking]";
		public const string Achievements_StealCountTag = "[Achievements.StealCount]";
		public const string Achievements_SaveKey = "Achievements.StealCount";
		
		public const string AchievementValue_EscapeCount = "EscapeCount";
		
		/// <summary>
		/// GetIdentity and GetCode are inverse lookups over the same code list, so a new Identity
		/// must be added to both. An unmapped code yields Invalid, which the indexer setter rejects
		/// with an exception in OnGetAllTrophies.
		/// </summary>
		private Identity GetIdentity( uint code ) {
			switch(code) {
				case 4798: return Identity.SkinOfYourTeeth;
				case 4799: return Identity.Smashed;
				case 4800: return Identity.ClosetClobbering;
				case 4801: return Identity.Kleptomaniac;
				case 4802: return Identity.PolarBear;
				case 4803: return Identity.SafetyFirst;
				case 4804: return Identity.VeryOrganized;
				case 4805: return Identity.LOOT;
				case 4806: return Identity.SevenMinuteThrill;
				case 4807: return Identity.TenMinutesOfTerror;
				case 4808: return Identity.FoundEmAll;
				case 4809: return Identity.SpeedThief;
				case 4810: return Identity.ToastToSuccess;
				case 4852: return Identity.ItsMyFirstDay;
				case 5077: return Identity.PresentFiend;
				case 5078: return Identity.SweetToothThief;
				case 5756: return Identity.ShrimpOnBBQ;
				case 5755: return Identity.DownUnder;
				case 5842: return Identity.FlagFinder;
				case 7724: return Identity.EggSeeker;
				case 7725: return Identity.ChocolateFace;
				
				case 11190: return Identity.Kickstarter;
				case 11952: return Identity.ReaperWhatYouSow;
				case 11953: return Identity.TrickedNTreated;
				case 11954: return Identity.SoulCollector;
				case 11967: return Identity.KeepOnGlowing;
				default:
					return Identity.Invalid;
			}
		}
		
		/// <summary>
		/// The result is handed to GJAPIHelper.Trophies.SetSecretTrophies once the trophies have
		/// loaded.
		/// </summary>
		private uint[] GetSecretCodes() {
			List<uint> list = new List<uint>();
			
			list.Add(GetCode(Identity.ClosetClobbering));
			list.Add(GetCode(Identity.PolarBear));
			list.Add(GetCode(Identity.TenMinutesOfTerror));
			
			list.Add(GetCode(Identity.ItsMyFirstDay));
			
			return list.ToArray();
		}
	
		private uint GetCode( Identity identity ) {
			switch(identity) {
				case Identity.SkinOfYourTeeth: return 4798; 
				case Identity.Smashed: return 4799;
				case Identity.ClosetClobbering: return 4800;
				case Identity.Kleptomaniac: return 4801;
				case Identity.PolarBear: return 4802;
				case Identity.SafetyFirst: return 4803;
				case Identity.VeryOrganized: return 4804;
				case Identity.LOOT: return 4805;
				case Identity.SevenMinuteThrill: return 4806;
				case Identity.TenMinutesOfTerror: return 4807;
				case Identity.FoundEmAll: return 4808;
				case Identity.SpeedThief: return 4809;
				case Identity.ToastToSuccess: return 4810;
				case Identity.ItsMyFirstDay: return 4852;
				case Identity.PresentFiend: return 5077;
				case Identity.SweetToothThief: return 5078;
				case Identity.ShrimpOnBBQ: return 5756;
				case Identity.DownUnder: return 5755;
				case Identity.FlagFinder: return 5842;
				case Identity.EggSeeker: return 7724;
				case Identity.ChocolateFace: return 7725;
				
				case Identity.Kickstarter: return 11190;
				case Identity.ReaperWhatYouSow: return 11952;
				case Identity.TrickedNTreated: return 11953;
				case Identity.SoulCollector: return 11954;
				case Identity.KeepOnGlowing: return 11967;
				default:
					// uint.MaxValue marks an identity without a code; Achieve checks for it and
					// skips the platform calls.
					return uint.MaxValue;
			}
		}
	#endregion
		
		private bool _userVerified = false;
		private bool _trophiesLoaded = false;
		
		private bool _isShowing = false;
		
		/// <summary>
		/// True only after OnVerifyUser has succeeded and OnGetAllTrophies has run; the second is
		/// requested by the first.
		/// </summary>
		public override bool userDataLoaded { get { return _userVerified && _trophiesLoaded; } }
		
		public override bool isShowingViewer { get { return _isShowing; } }
		
		/// <summary>
		/// Callbacks are registered here, but this class never sends the verify request itself;
		/// results arrive through OnVerifyUser, which then requests the trophies and the
		/// steal-count save.
		/// </summary>
		public override void Initialize() {
			base.Initialize();
			
			GJAPI.Users.VerifyCallback += OnVerifyUser;
			GJAPI.Data.GetCallback += OnGetDataKey;
			GJAPI.Data.GetKeysCallback += OnGetAllDataKeys;
			GJAPI.Trophies.GetAllCallback += OnGetAllTrophies;
			
			GJAPIHelper.Trophies.window.OnDismiss += Trophies_OnDismiss;
		}
		
		private void Trophies_OnDismiss( GJHWindow window ) {
			_isShowing = false;
		}
		
		
		/// <summary>
		/// Writes the tag, then Name=count pairs and the escape count, for example
		/// "[Achievements.StealCount]Goldbar=3;EscapeCount=7". Trimming the final ';' keeps Split
		/// in OnGetDataKey from producing an empty last pair.
		/// </summary>
		private void SaveStealCount() {
			StringBuilder builder = new StringBuilder();
			
			builder.Append(Achievements_StealCountTag);
			foreach( Stealable.Identity steal in stealCounts.Keys ) {
				builder.AppendFormat("{0}={1};", steal.ToString(), stealCounts[steal]);
			}
			builder.AppendFormat("{0}={1};", AchievementValue_EscapeCount, escapeCount);
			builder.Length--;
			
			GJAPI.Data.Set(Achievements_SaveKey, builder.ToString(), true);
		}
		
		public override void ShowViewer() {
			Debug.Log("Show Trophies!");
			GJAPIHelper.Trophies.ShowTrophies();
			_isShowing = true;
		}
		
		/// <summary>
		/// Cloud data is written only for a verified user; PlayerPrefs are saved either way.
		/// </summary>
		public override void Save() {
			Debug.Log ("Saving Achievements!");
			
			// Cloud save data
			if(_userVerified) {
				SaveStealCount();
				Debug.Log ("Saving Steal Count Data!");
			}
			
			base.Save();
		}
		
		protected override void OnSteal( Stealable.Identity identity, int count ) {
			if(!_userVerified)
				return;
			
			base.OnSteal(identity, count);
		}
		
		#region GameJolt Callbacks
		/// <summary>
		/// Each non-empty key is fetched, and the values come back through OnGetDataKey, which
		/// ignores any value not starting with the steal-count tag.
		/// </summary>
		private void OnGetAllDataKeys( string[] keys ) {
			foreach( string key in keys ) {
				Debug.Log("Key: " + key);
				
				// Get the values for each key
				if(string.IsNullOrEmpty(key))
					continue;
				
				GJAPI.Data.Get(key, true);
			}
		}
		
		private void OnGetDataKey( string data ) {
			if(string.IsNullOrEmpty(data)) {
				Debug.Log ("No data!");
				return;
			}
			
			if(!data.StartsWith(Achievements_StealCountTag)) {
				Debug.Log ("Incorrect data type");
				return;
			}
			
			// Strips the tag, then splits on ';' and '='. The EscapeCount pair overwrites
			// escapeCount, and every other name must parse as a Stealable.Identity or Enum.Parse
			// throws. Counts replace local values rather than adding to them and are not written
			// back to PlayerPrefs here.
			string[] pairs = data.Substring(Achievements_StealCountTag.Length, data.Length - Achievements_StealCountTag.Length).Split(';');
			foreach( string pair in pairs ) {
				string[] values = pair.Split('=');
				
				if(values[0] == AchievementValue_EscapeCount) {
					escapeCount = System.Convert.ToInt32(values[1]);
					Debug.Log ("Escape Count: " + escapeCount);
				}
				else {
					Stealable.Identity iden = (Stealable.Identity)System.Enum.Parse(typeof(Stealable.Identity), values[0]);
					int steals = System.Convert.ToInt32(values[1]);

					// Load them up!
					stealCounts[iden] = steals;
				}
			}
			
			Debug.Log ("Get Data Key: " + data);
		}
		
		private void OnVerifyUser( bool verified ) {
			// The result is stored even when false, and a false value keeps cloud saves, OnSteal
			// and trophy submission from running.
			_userVerified = verified;
			
			if(verified) {
				Debug.Log ("User Verified, Getting Trophies!");
				GJAPI.Trophies.GetAll();
				GJAPI.Data.Get(Achievements_SaveKey, true);
			}
		}
		
		private void OnGetAllTrophies( GJTrophy[] trophies ) {
			Debug.Log ("Getting Trophies!");
			
			// The achieved state each trophy has on the server replaces the local flag.
			foreach( GJTrophy trophy in trophies ) {
				Identity iden = GetIdentity(trophy.Id);
				
				Debug.Log ("Getting Trophy: " + trophy.Title);
				
				// Set it to the internal
				this[iden] = trophy.Achieved;
			}
			
			GJAPIHelper.Trophies.SetSecretTrophies(GetSecretCodes(), true);
			
			// Set only after the flags are applied, so userDataLoaded never reports a half-filled
			// table.
			_trophiesLoaded = true;
		}
		#endregion
		
		// Overrides
		public override void Achieve( Identity identity ) {
			// The base runs first, so the local flag is set even for an unverified user. In the
			// editor the trophy is not submitted, but the unlock notification still shows.
			base.Achieve(identity);
			
			if(!_userVerified)
				return;
			
			uint code = GetCode(identity);
			
			// Achievement Code Not Found!
			if(code == uint.MaxValue)
				return;
			
			if(!Application.isEditor)
				GJAPI.Trophies.Add(code);
			
			GJAPIHelper.Trophies.ShowTrophyUnlockNotification(code);
		}
	}
	
	/// <summary>
	/// Stores each flag in PlayerPrefs under "Achievement." plus the identity name as 1 or 0, and
	/// shows notifications and the viewer through TVOAchievements.Instance.
	/// </summary>
	public class GeneralAchievements : BaseAchievements {
		TVOAchievements _achievementsTable;
		
		private void GetAchievement( Identity identity ) {
			this[identity] = (PlayerPrefs.GetInt(string.Format("Achievement.{0}", identity.ToString()), 0) == 1) ? true : false;
		}
		
		private void SetAchievement( Identity identity, bool state ) {
			this[identity] = true;
			PlayerPrefs.SetInt(string.Format("Achievement.{0}", identity.ToString()), state ? 1 : 0);
		}
	
		public override void Initialize() {
			_achievementsTable = TVOAchievements.Instance;
			
			// base.Initialize must come before the GetAchievement calls, since the indexer setter
			// they use throws for identities not yet in the table.
			base.Initialize();
			
			GetAchievement(Identity.SkinOfYourTeeth);
			GetAchievement(Identity.Smashed);
			GetAchievement(Identity.ClosetClobbering);
			GetAchievement(Identity.Kleptomaniac);
			GetAchievement(Identity.PolarBear);
			GetAchievement(Identity.SafetyFirst);
			GetAchievement(Identity.VeryOrganized);
			GetAchievement(Identity.LOOT);
			GetAchievement(Identity.SevenMinuteThrill);
			GetAchievement(Identity.TenMinutesOfTerror);
			GetAchievement(Identity.FoundEmAll);
			GetAchievement(Identity.SpeedThief);
			GetAchievement(Identity.ToastToSuccess);
			GetAchievement(Identity.ItsMyFirstDay);
			GetAchievement(Identity.PresentFiend);
			GetAchievement(Identity.SweetToothThief);
			GetAchievement(Identity.ShrimpOnBBQ);
			GetAchievement(Identity.DownUnder);
			GetAchievement(Identity.FlagFinder);
			GetAchievement(Identity.EggSeeker);
			GetAchievement(Identity.ChocolateFace);
			GetAchievement(Identity.Kickstarter);
			GetAchievement(Identity.ReaperWhatYouSow);
			GetAchievement(Identity.SoulCollector);
			GetAchievement(Identity.TrickedNTreated);
			GetAchievement(Identity.KeepOnGlowing);
		}
		
		/// <summary>
		/// Unity's object-to-bool check makes this false while the table is null or destroyed.
		/// </summary>
		public override bool isShowingViewer { get { return _achievementsTable && _achievementsTable.viewer.isShowing; } }
		
		public override void ShowViewer() {
			_achievementsTable.viewer.Show();
		}
		
		public override void CloseViewer() {
			_achievementsTable.viewer.Close();
		}
		
		public override void Reset( Identity identity ) {
			SetAchievement(identity, false);
			base.Reset(identity);
		}
		
		public override void Achieve( Identity identity ) {
			base.Achieve(identity);
			SetAchievement(identity, true);
			_achievementsTable.ShowNotification(identity);
		}
	}
	
	public class KongAchievements : BaseAchievements {
		TVOAchievements _achievementsTable;
		
		public override void Initialize() {
			_achievementsTable = TVOAchievements.Instance;
			
			base.Initialize();
			
			if(!KongAPI.isReady)
				KongAPI.OnReady += OnKongregateReady;
		}
		
		private void OnKongregateReady() {
		}
		
		public override bool isShowingViewer { get { return _achievementsTable && _achievementsTable.viewer.isShowing; } }
		
		public override void ShowViewer() {
			_achievementsTable.viewer.Show();
			base.ShowViewer();
		}
		
		public override void CloseViewer() {
			_achievementsTable.viewer.Close();
			base.CloseViewer();
		}
		
		public override void Achieve( Identity identity ) {
			// Outside the editor each unlock submits a statistic named after the identity with
			// value 1, then the notification shows and the local flag is set.
			if(!Application.isEditor) KongAPI.SubmitStatistic(identity.ToString(), 1);
			_achievementsTable.ShowNotification(identity);
			base.Achieve(identity);
		}
	}
	
////////////// PRIVATE
	
	Achievements.BaseAchievements g_achievements;
	
	/// <summary>
	/// g_achievements stays null until this runs, and the null checks in HandleAchieved,
	/// HandleAchieve and escapeCount cover that window.
	/// </summary>
	void Awake() {
		Initialize();
	}

	// Use this for initialization
	public void Initialize() {
		Debug.Log ("Initialize GameJolt Achievements...");
		// Always the GameJolt backend; GeneralAchievements and KongAchievements are not created
		// here.
		g_achievements = new Achievements.GameJoltAchievements();
		g_achievements.Initialize();
		Debug.Log ("Achievements Initialized!");
	}
	
	void OnDestroy() {
		g_achievements = null;
	}
	
	protected void HandleEscape() {
		g_achievements.DoEscape();
	}
	
	/// <summary>
	/// With no backend every identity reads as achieved, so callers that check HasAchieved first
	/// skip unlocking.
	/// </summary>
	protected bool HandleAchieved( Identity identity ) {
		if(g_achievements == null)
			return true;
			
		return g_achievements.HasAchieved(identity);
	}

	/// <summary>
	/// Returns false only when no backend exists. An identity already held returns true without
	/// calling Achieve again, so platform notifications fire once per unlock.
	/// </summary>
	protected bool HandleAchieve( Identity identity ) {
		Debug.Log ("Achievement Unlocked: " + identity.ToString());
		
		if(g_achievements == null)
			return false;
		
		// Already unlocked? Don't respond to multiple callls
		if(g_achievements.HasAchieved(identity))
			return true;
			
		g_achievements.Achieve(identity);
		
		return true;
	}
	
	protected void HandleReset( Achievements.Identity identity ) {
		g_achievements.Reset(identity);
	}
	
	protected void HandleSteal( Stealable.Identity identity ) {
		g_achievements.DoSteal(identity);
	}
	
	protected void HandleSave() {
		g_achievements.Save();
	}
	
////////////// END_PRIVATE

////////////// PUBLIC
	public static int escapeCount {
		get {
			// Reports 0 instead of throwing when no backend exists.
			if(Instance.g_achievements == null)
				return 0;
			return Instance.g_achievements.escapeCount;
		}
	}
	
	public static void EscapeSuccessfully() {
		Instance.HandleEscape();
	}
	
	public static bool isShowingViewer {
		get {
			return Instance.g_achievements.isShowingViewer;
		}
	}
	
	public static bool HasAchieved( Achievements.Identity identity ) {
		return Instance.HandleAchieved(identity);
	}

	/// <summary>
	/// BaseAchievements.DoSteal also unlocks FoundEmAll and SoulCollector through this, so they
	/// pass the same duplicate check.
	/// </summary>
	public static bool DoAchieve( Achievements.Identity identity ) {
		return Instance.HandleAchieve(identity);
	}
	
	public static void DoReset( Achievements.Identity identity ) {
		Instance.HandleReset(identity);
	}
	
	public static void DoSteal( Stealable.Identity identity ) {
		Instance.HandleSteal(identity);
	}
	
	public static void ShowViewer() {
		Instance.g_achievements.ShowViewer();
	}
	
	public static void HideViewer() {
		Instance.g_achievements.CloseViewer();
	}
	
	/// <summary>
	/// Flushes PlayerPrefs and, for a verified GameJolt user, first uploads the steal and escape
	/// counts.
	/// </summary>
	public static void Save() {
		Instance.HandleSave();
	}
////////////// END_PUBLIC
}
