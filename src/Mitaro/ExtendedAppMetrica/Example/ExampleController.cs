/*
 * Example startup code: it records two history actions, then sends two errors through
 * AppMetricaErrorsSender, one built from a message and stack trace and one from an exception that
 * was caught.
 */
using UnityEngine;
using System.Collections;

namespace Mitaro.ExtendedAppMetrica.Example
{
    
    public class ExampleController : MonoBehaviour
    {
        void Start()
        {
            History.AddAction(ActionType.ButtonClickExample, string.Empty);
            History.AddAction(ActionType.OpenWindowExample, "AuthorizationWindow");
            AppMetricaErrorsSender.SendError("This is example error", "Stack trace here", true);
            try
            {
                (null as GameObject).SetActive(false);
            }
            catch (System.Exception error)
            {
                // The caught exception comes from calling SetActive on a null reference, so a real
                // exception object is sent rather than strings.
                AppMetricaErrorsSender.SendError(error);
            }
            (null as GameObject).SetActive(false);
        }
    }
    
}
