using UnityEngine;

public delegate void AlarmHandler(SilentAlarm alarm);
