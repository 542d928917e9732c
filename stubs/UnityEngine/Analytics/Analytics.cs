// Stand-in for UnityEngine.Analytics (Unity Analytics): instead of sending a custom event to the
// analytics service, it prints the event and its data to standard output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string datos = eventData == null ? "" : " " + string.Join(" ", eventData.Select(d => d.Key + "=" + d.Value));
            Console.WriteLine("Analytics: " + customEventName + datos);
        }
    }
}
