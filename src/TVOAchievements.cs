/*
 * Holds display data for achievements and queues a popup when one is shown. Instance creates the
 * object from the TVOAchievements Resources prefab on first use, keeps it across scene loads and
 * caches its component. ShowNotification finds the entry through an index built from the
 * serialized list on first use and marks secret entries in the title. It then passes the popup,
 * with this skin, to NotificationsManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TVOAchievements : MonoBehaviour {

	[System.Serializable]
	public class AchievementInfo {
		public Achievements.Identity identity;
		public string title;
		public string description;
		public Texture2D icon;
		public bool secret = false;
	}

	private static TVOAchievements g_instance = null;
	public static TVOAchievements Instance {
		get {
			// Unity's object test also treats a destroyed instance as missing, so in that case a
			// fresh one is loaded.
			if( !g_instance ) {
				var instantiated = Instantiate(Resources.Load("TVOAchievements", typeof(GameObject)))
					as GameObject;
				DontDestroyOnLoad(instantiated);
				g_instance = instantiated.GetComponent<TVOAchievements>();
			}
			return g_instance;
		}
	}

	[SerializeField] private TrophyViewer _viewer = default(TrophyViewer);
	[SerializeField] private Texture2D _secretIcon = default(Texture2D);

	[SerializeField] private List<AchievementInfo> _achievementInfos = new List<AchievementInfo>();
	private Dictionary<Achievements.Identity, int> _infoIndices = new Dictionary<Achievements.Identity, int>();
	[SerializeField] private NotificationAnchor _anchor = NotificationAnchor.BottomCenter;

	[SerializeField] private GUISkin _skin = default(GUISkin);
	private GUIStyle _titleStyling = null;

	public TrophyViewer viewer { get { return _viewer; } }
	public Texture2D secretIcon { get { return _secretIcon; } }

	void Awake() {
		if( _skin ) {
			_titleStyling = _skin.FindStyle("AchievementTitle");
		}
		if( _viewer ) {
			_viewer.SetAchievementData(this);
		}
	}

	public int infoCount {
		get { return _achievementInfos.Count; }
	}

	public AchievementInfo GetAchievementInfo(int index) {
		return _achievementInfos[index];
	}

	public void ShowNotification(Achievements.Identity identity) {
		// The index is built only while it is empty, so entries added to the list later are not
		// indexed. A duplicate identity in the list makes Dictionary.Add throw.
		if( _infoIndices.Count == 0 ) {
			for( int i = 0; i < _achievementInfos.Count; ++i ) {
				_infoIndices.Add(_achievementInfos[i].identity, i);
			}
		}

		// An identity with no info entry shows no popup.
		if( !_infoIndices.ContainsKey(identity) ) {
			return;
		}
		AchievementInfo found = _achievementInfos[_infoIndices[identity]];
		string title = found.title;
		if( found.secret ) {
			title += " (Secret)";
		}
		var notif = new NotificationPopup(title, found.description, _anchor);
		notif.icon = found.icon;
		NotificationsManager.skin = _skin;
		NotificationsManager.Queue(notif);
	}
}
