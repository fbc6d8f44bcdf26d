using UnityEngine;

public delegate void AlarmSystemHandler(AlarmSystem alarmSystem);
