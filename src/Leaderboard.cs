/*
 * Tracks a player's best time and reports times to an online score table through a static facade
 * over one ILeaderboard instance. Start builds the GameJolt implementation and calls Initialize,
 * which waits for user verification. Once the user is verified it requests the saved data, and
 * GetData loads the best time from the reply. Submitting a time posts the score, stores it as the
 * best and writes the save data back. Network steps are skipped until verification succeeds, and
 * the static accessors fall back to false or float.MaxValue when no leaderboard exists.
 */
using UnityEngine;

public class Leaderboard : Singleton<Leaderboard>
{
    public interface ILeaderboard
    {
        float bestTimeInSeconds { get; set; }
        bool isShowing { get; }
        void Initialize();
        void SubmitTime(float timeInSeconds);
        void Show();
        void Hide();
    }

    public abstract class BaseLeaderboard : ILeaderboard
    {
        /// <summary>
        /// Starts at float.MaxValue so that any finite time counts as a best time until saved data
        /// says otherwise.
        /// </summary>
        private float _bestTimeInSeconds = float.MaxValue;

        public abstract void Initialize();
        public abstract void SubmitTime(float timeInSeconds);
        public abstract void Show();
        public abstract void Hide();

        public float bestTimeInSeconds
        {
            get { return _bestTimeInSeconds; }
            set { _bestTimeInSeconds = value; }
        }

        public virtual bool isShowing { get { return false; } }
    }

    public class GameJoltLeaderboard : BaseLeaderboard
    {
        public const int TableID_BestTimes = 19503;
        public const string Leaderboard_SaveKey = "Leaderboard.Data";
        public const string Leaderboard_HeaderTag = "[Leaderboard.Data]";

        private bool _isShowing;
        private bool _userVerified;

        public GameJoltLeaderboard()
        {
            // The dismiss handler keeps _isShowing in step when the score window is closed from
            // its own UI rather than through Hide.
            GJAPIHelper.Scores.window.OnDismiss += ScoreWindow_OnDismiss;
        }

        private void ScoreWindow_OnDismiss(GJHWindow window)
        {
            _isShowing = false;
        }

        public override bool isShowing { get { return _isShowing; } }

        public override void Initialize()
        {
            GJAPI.Users.VerifyCallback += OnVerifyUser;
        }

        /// <summary>
        /// Runs from the verify callback; only a verified user triggers the data request, whose
        /// reply arrives in GetData.
        /// </summary>
        private void OnVerifyUser(bool verified)
        {
            _userVerified = verified;
            if (verified)
            {
                Debug.Log("Initializing Leaderboard");

                GJAPI.Data.GetCallback += GetData;
                GJAPI.Data.Get(Leaderboard_SaveKey, true);
            }
        }

        public void GetData(string data)
        {
            // Unsubscribes first so that only this one reply is handled, even when the data turns
            // out to be invalid.
            GJAPI.Data.GetCallback -= GetData;

            // Not a valid data.
            if (!data.StartsWith(Leaderboard_HeaderTag))
                return;

            SavedData savedData = SavedData.LoadFrom(data, Leaderboard_HeaderTag);
            // In the editor the loaded value is ignored and the best stays at float.MaxValue, so
            // IsBestTime holds for any finite time.
            if(Application.isEditor)
                bestTimeInSeconds = float.MaxValue;
            else
                bestTimeInSeconds = savedData.GetFloat("BestTime", float.MaxValue);

            Debug.Log("Loading Leaderboard Data");
        }

        public void SaveData()
        {
            if (!_userVerified)
                return;

            SavedData saveData = new SavedData(Leaderboard_HeaderTag);
            saveData.SetFloat("BestTime", bestTimeInSeconds);

            GJAPI.Data.Set(Leaderboard_SaveKey, saveData.ToString(), true);
            saveData = null;

            Debug.Log("Saving Leaderboard Data!");
        }

        public override void SubmitTime(float timeInSeconds)
        {
            if (!_userVerified)
                return;

            Debug.Log("Submitting Best Time: " + timeInSeconds.ToString());

            string guestName = Versioner.GetVersionString();
            if(Application.isEditor)
                guestName += "-dev";

            // Scores are sorted in whole milliseconds: 65.4321 s becomes 65432.1, which rounds to
            // 65432.
            uint sortValue = (uint)Mathf.RoundToInt(timeInSeconds * 1000.0f);
            string scoreText = string.Format("Best Time - {0}", GetBestTimeString(timeInSeconds));
            GJAPI.Scores.Add(scoreText, sortValue, TableID_BestTimes, guestName);

            // The submitted time replaces the stored best without any comparison, and the saved
            // record is then rewritten with it.
            bestTimeInSeconds = timeInSeconds;

            SaveData();
        }

        public override void Show()
        {
            if (!_userVerified)
                return;

            GJAPIHelper.Scores.ShowLeaderboards();
            _isShowing = true;
        }

        public override void Hide()
        {
            GJAPIHelper.Scores.DismissLeaderboards();
            _isShowing = false;
        }
    }

    private ILeaderboard _leaderboard;

    /// <summary>
    /// Formats as minutes:seconds.hundredths and truncates each part: 125.678 s gives 2, 5 and 67,
    /// so "2:05.67".
    /// </summary>
    public static string GetBestTimeString(float timeInSeconds)
    {
        int minutes = Mathf.FloorToInt(timeInSeconds / 60.0f);
        int seconds = Mathf.FloorToInt(timeInSeconds % 60.0f);
        int hundredths = Mathf.FloorToInt((timeInSeconds % 1.0f) * 100.0f);
        return string.Format("{0}:{1:00}.{2:00}", minutes, seconds, hundredths);
    }

    public static bool hasLeaderboard { get {
            return exists && Instance._leaderboard != null;
    } }

    public static bool IsBestTime(float seconds)
    {
        // The comparison is strict, so a time equal to the stored best is not a new best.
        return seconds < bestTimeInSeconds;
    }

    public static void SubmitTime(float seconds)
    {
        // Unlike the properties, this call and the show and hide calls do not check
        // hasLeaderboard, so they rely on Start having created the instance.
        Instance._leaderboard.SubmitTime(seconds);
    }

    void Start()
    {
        _leaderboard = new GameJoltLeaderboard();
        if (_leaderboard != null)
            _leaderboard.Initialize();
    }

    public static bool isShowing { get {
        return 
            hasLeaderboard && 
            Instance._leaderboard.isShowing; 
    } }
    public static float bestTimeInSeconds { 
        get {
            if (!hasLeaderboard)
                return float.MaxValue;
            return Instance._leaderboard.bestTimeInSeconds; 
        } 
        set {
            if (!hasLeaderboard)
                return;
            Instance._leaderboard.bestTimeInSeconds = value; 
        } 
    }

    public static void ShowLeaderboard()
    {
        Instance._leaderboard.Show();
    }

    public static void HideLeaderboard()
    {
        Instance._leaderboard.Hide();
    }
}
