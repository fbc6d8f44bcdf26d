using UnityEngine;
using System.Collections.Generic;

public class SeasonalController : MonoBehaviour 
{
    [SerializeField]
    private bool _override = false;                     //Override will make us show the season regardless of time.

    [SerializeField]
    private SeasonHoliday _overrideHoliday; //Should we use the holiday?

    [SerializeField]
    private List<Seasonal> _seasonals = new List<Seasonal>();  //List of our seasonal apps.

    
    //We use Start because need MenuItems to disable first.
    private void Start()
    {
        // With override on, only the chosen holiday shows, whatever the date, and its spawners run
        // now, unless it is in season, when they spawn by themselves.
        if(_override)
        {
            foreach(var seasonal in _seasonals)
            {
                //Dont want this one.
                if(seasonal.holiday != _overrideHoliday)
                {
                    seasonal.Hide();
                    continue;
                }

                //Show it.
                seasonal.Show();
                var spawners = seasonal.GetComponentsInChildren<SeasonalSpawner>();
                if(!Seasonal.IsSeason(seasonal.holiday))
                    foreach(var spawner in spawners)
                        spawner.DoSpawn();
            }
        }
        else
        {
            //Enumerate.
            foreach(var seasonal in _seasonals)
            {
                // Without override, spawners are not triggered here.
                if(!Seasonal.IsSeason(seasonal.holiday))
                {
                    seasonal.Hide();
                    continue;
                }

                seasonal.Show();
            }
        }
    }
}
