// Plain stand-in of Plugin.PushNotification, a push service that is not rebuilt here: the four
// events the app subscribes to, which no notification ever raises.
using System;
using System.Collections.Generic;
using Plugin.PushNotification.Abstractions;

namespace Plugin.PushNotification.Abstractions
{
    public class PushNotificationTokenEventArgs : EventArgs
    {
        public string Token { get; set; }
    }

    public class PushNotificationDataEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; }
    }

    public class PushNotificationResponseEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; }
    }

    public interface IPushNotification
    {
        event EventHandler<PushNotificationTokenEventArgs> OnTokenRefresh;
        event EventHandler<PushNotificationDataEventArgs> OnNotificationReceived;
        event EventHandler<PushNotificationResponseEventArgs> OnNotificationOpened;
        event EventHandler<PushNotificationDataEventArgs> OnNotificationDeleted;
    }
}

namespace Plugin.PushNotification
{
    public static class CrossPushNotification
    {
        public static IPushNotification Current { get; } = new PushNotificationStandIn();

        class PushNotificationStandIn : IPushNotification
        {
            public event EventHandler<PushNotificationTokenEventArgs> OnTokenRefresh;
            public event EventHandler<PushNotificationDataEventArgs> OnNotificationReceived;
            public event EventHandler<PushNotificationResponseEventArgs> OnNotificationOpened;
            public event EventHandler<PushNotificationDataEventArgs> OnNotificationDeleted;
        }
    }
}
