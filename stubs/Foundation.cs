/*
 * Stands in for iOS: Foundation's data, URLs, strings and notifications.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Foundation
{
    public class NSObject
    {
    }

    public class NSString : NSObject
    {
        private readonly string _Value;

        public NSString(string value) => _Value = value;

        public override string ToString() => _Value;
    }

    public class NSData : NSObject
    {
        private byte[] _Bytes;

        public static NSData FromArray(byte[] bytes) => new NSData { _Bytes = bytes };

        /// <summary>
        /// The atomically flag is ignored here, while Foundation writes through a temporary file
        /// when it is set.
        /// </summary>
        public void Save(string path, bool atomically) => File.WriteAllBytes(path, _Bytes);
    }

    public class NSUrl : NSObject
    {
        public string Path { get; private set; }

        public static NSUrl FromFilename(string path) => new NSUrl { Path = path };
    }

    public class NSNotification : NSObject
    {
    }

    public class NSNotificationCenter : NSObject
    {
        private sealed class Observer : NSObject
        {
            public string Name;
            public Action<NSNotification> Notify;
            public NSObject FromObject;
        }

        private readonly List<Observer> _Observers = new List<Observer>();

        public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

        public NSObject AddObserver(NSString name, Action<NSNotification> notify, NSObject fromObject)
        {
            var observer = new Observer { Name = name.ToString(), Notify = notify, FromObject = fromObject };
            _Observers.Add(observer);
            return observer;
        }

        public void RemoveObserver(NSObject observer)
        {
            _Observers.Remove(observer as Observer);
        }

        /// <summary>
        /// Calls each observer of this name that gave no object or gave this one.
        /// </summary>
        public void PostNotificationName(string name, NSObject obj)
        {
            foreach (var observer in _Observers.Where(o => o.Name == name && (o.FromObject == null || o.FromObject == obj)).ToArray())
            {
                // Observers get an empty notification here, without the name and object iOS passes
                // them.
                observer.Notify(new NSNotification());
            }
        }
    }
}
