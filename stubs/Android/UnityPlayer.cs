// Stand-in for the phone side of the game (com.unity3d.player.UnityPlayer): its current activity, whose
// `order` is the billing call. Billing answers the named object's method with an unpaid "F"; only a
// test's own call to PayNextOrder makes the next order answer "T".
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();
    }

    public class Activity
    {
        static bool payNext;
        /// <summary>The pay codes ordered so far, newest last.</summary>
        public static readonly System.Collections.Generic.List<string> Orders = new System.Collections.Generic.List<string>();

        /// <summary>For a test only: the next order is answered as paid.</summary>
        public static void PayNextOrder() { payNext = true; }

        public void order(string paycode, string name, string function)
        {
            string answer = payNext ? "T" : "F";
            payNext = false;
            Orders.Add(paycode);
            Debug.Log("order " + paycode + " -> " + name + "." + function + "(" + answer + ")");
            GameObject target = GameObject.Find(name);
            if (target) target.SendMessage(function, answer);
        }
    }
}
