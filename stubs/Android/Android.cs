// Stand-in for the parts of Android (Mono.Android) that the app names. There is no device: the
// media store keeps the rows inserted into it in memory.
using System;
using System.Collections.Generic;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Content.Context
    {
        bool created;

        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
            created = true;
        }

        /// <summary>
        /// What Android does to start the activity: OnCreate on the main thread, which must call the base OnCreate
        /// </summary>
        public void PerformCreate(OS.Bundle savedInstanceState)
        {
            Xamarin.Forms.Platform.Android.MainThread.Instance.Run(() => OnCreate(savedInstanceState));
            if (!created)
            {
                // Android reports a missing base.OnCreate call with SuperNotCalledException, while
                // this stub throws InvalidOperationException.
                throw new InvalidOperationException(GetType().Name + " did not call through to base.OnCreate()");
            }
        }
    }

    public class Application : Content.Context
    {
        public static Content.Context Context { get; } = new Application();
    }
}

namespace Android.Content
{
    public class Context
    {
        static readonly ContentResolver resolver = new ContentResolver();

        public ContentResolver ContentResolver => resolver;
    }

    public class ContentResolver
    {
        public List<KeyValuePair<Net.Uri, ContentValues>> Rows { get; } = new List<KeyValuePair<Net.Uri, ContentValues>>();

        public Net.Uri Insert(Net.Uri uri, ContentValues values)
        {
            // Android writes the row to the media provider's database, while this stub only keeps
            // it in this list, and the URI it returns ends in the count of all rows inserted so
            // far.
            Rows.Add(new KeyValuePair<Net.Uri, ContentValues>(uri, values));
            return new Net.Uri(uri + "/" + Rows.Count);
        }
    }

    public class ContentValues : Dictionary<string, string>
    {
        public void Put(string key, string value)
        {
            this[key] = value;
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.OS
{
    public class Bundle : Dictionary<string, object>
    {
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        public Uri(string uriString)
        {
            text = uriString;
        }

        public override string ToString()
        {
            return text;
        }
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                public static Net.Uri ExternalContentUri { get; } = new Net.Uri("content://media/external/images/media");
            }
        }
    }
}
