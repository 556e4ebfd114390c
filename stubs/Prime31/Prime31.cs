/*
 * Stand-in for Prime31's Facebook and Twitter plug-ins, sign-in and posting services that are not
 * rebuilt: signing in succeeds a second later, at the end of a frame, as when the user answers the
 * sign-in dialog, and posts are kept and printed instead of sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class P31Error
    {
        public P31Error(string message)
        {
            this.message = message;
        }

        public string message { get; private set; }

        public override string ToString()
        {
            return message;
        }
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            Console.WriteLine(obj);
        }
    }

    public static class FacebookManager
    {
        public static event Action sessionOpenedEvent;

#pragma warning disable 67 // sign-in never fails here
        public static event Action<P31Error> loginFailedEvent;
#pragma warning restore 67

        internal static void OpenSession()
        {
            if (sessionOpenedEvent != null)
                sessionOpenedEvent();
        }
    }

    public static class FacebookCombo
    {
        private static bool session;

        public static void init()
        {
        }

        public static bool isSessionValid()
        {
            return session;
        }

        public static void login()
        {
            // In this stub, login always succeeds with no dialog, one second of real time later.
            // The real plug-in opens Facebook's sign-in, which can fail or be cancelled.
            Engine.AtEndOfFrame(1, () =>
            {
                session = true;
                FacebookManager.OpenSession();
            });
        }
    }

    public class Facebook
    {
        public static readonly Facebook instance = new Facebook();

        public readonly List<string> posts = new List<string>();

        /// <summary>Without a session the handler gets an error; with one the post is kept.</summary>
        public void postImage(byte[] image, string message, Action<string, object> completionHandler)
        {
            if (!FacebookCombo.isSessionValid())
            {
                completionHandler("Facebook: no session", null);
                return;
            }
            string result = "Facebook post \"" + message + "\" with an image of " + image.Length + " bytes";
            posts.Add(result);
            completionHandler(null, result);
        }
    }

    public static class TwitterManager
    {
        public static event Action<string> loginSucceededEvent;

#pragma warning disable 67 // sign-in never fails here
        public static event Action<string> loginFailedEvent;
#pragma warning restore 67

        internal static void LoggedIn(string user)
        {
            if (loginSucceededEvent != null)
                loginSucceededEvent(user);
        }
    }

    public static class TwitterCombo
    {
        private static bool loggedIn;

        public static void init(string consumerKey, string consumerSecret)
        {
        }

        public static bool isLoggedIn()
        {
            return loggedIn;
        }

        public static void showLoginDialog()
        {
            // Here, too, sign-in always succeeds without a dialog, and the user name is always
            // "player".
            Engine.AtEndOfFrame(1, () =>
            {
                loggedIn = true;
                TwitterManager.LoggedIn("player");
            });
        }

        public static void postStatusUpdate(string status)
        {
            Console.WriteLine(loggedIn ? "Twitter status posted: " + status : "Twitter error: not logged in");
        }
    }
}
