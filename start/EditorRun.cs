// The start's stand-in for the Unity editor's EventManager inspector (not in the repo), for "--editor check|report|delete N":
// in edit mode (no Awake), builds the EventManager as the scene setup does from the game folder's TSV files, then presses
// one inspector button, i.e. calls the helper's public method; its log prints to standard output.
using System;
using System.IO;
using UnityEngine;

namespace Start
{
    public static class EditorRun
    {
        public static int Run(string aGameDir, string aTool, int aIndex)
        {
            Launcher.InstallData(aGameDir);
            EngineHost.DataPath = Path.Combine(aGameDir, "Assets");
            EngineHost.EditMode = true;
            EventManager lManager = Scenes.AddEventManager(new GameObject("Scene"));
            EventManagerEditor_Helper lHelper = lManager.GetComponent<EventManagerEditor_Helper>();
            Console.WriteLine("== editor: " + aTool + " ==");
            switch (aTool)
            {
                case "check":
                    lHelper.Safe_CheckForErrorsEvents(lManager, "events", true);
                    lHelper.Safe_CheckForErrorsStandardEvents(lManager, true);
                    break;
                case "report":
                    lHelper.GenerateEventsStatisticReport(lManager);
                    Console.WriteLine("report: " + Path.Combine(Application.dataPath, "EventsStatisticReport_" + DateTime.Now.ToString("dd-MM-yy") + ".txt"));
                    break;
                case "delete":
                    lHelper.DeleteEvent(lManager, aIndex);
                    foreach (EventManager.CEventFlow lEvent in lManager.Events) Console.WriteLine(lEvent.EventName);
                    break;
                default:
                    Console.WriteLine("unknown editor tool: " + aTool + " (check, report or delete N)");
                    return 1;
            }
            return 0;
        }
    }
}
