// Stand-in for the JNI bridge to Android's Java (Google.Developers.JavaObjWrapper) and the Play
// services types it carries. With no Java VM here, CreateInstance records the object it would make.
using System;
using System.Collections.Generic;

namespace Google.Developers
{
    public class JavaObjWrapper
    {
        /// <summary>The Java objects made so far, by handle: their class and constructor arguments.</summary>
        public static readonly Dictionary<IntPtr, KeyValuePair<string, object[]>> Objects = new Dictionary<IntPtr, KeyValuePair<string, object[]>>();

        public JavaObjWrapper() { }

        public JavaObjWrapper(IntPtr rawObject) { RawObject = rawObject; }

        public IntPtr RawObject { get; private set; }

        public void CreateInstance(string className, params object[] args)
        {
            RawObject = new IntPtr(Objects.Count + 1);
            Objects[RawObject] = new KeyValuePair<string, object[]>(className, args);
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result { }

    public class GoogleApiClient : global::Google.Developers.JavaObjWrapper
    {
        public GoogleApiClient(IntPtr rawObject) : base(rawObject) { }
    }
}
