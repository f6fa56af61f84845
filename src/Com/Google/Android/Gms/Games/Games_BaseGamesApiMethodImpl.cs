/*
 * Wraps the Java Games$BaseGamesApiMethodImpl class for a result type R, either around an existing
 * native pointer or as a new Java instance built from a GoogleApiClient.
 */
using System;

using Google.Developers;

//https://developers.google.com/android/reference/com/google/android/gms/games/Games
namespace Com.Google.Android.Gms.Games
{
	// https://developers.google.com/android/reference/com/google/android/gms/games/Games.BaseGamesApiMethodImpl
	public class Games_BaseGamesApiMethodImpl<R> : JavaObjWrapper where R : Com.Google.Android.Gms.Common.Api.Result
	{
		/// <summary>
		/// JNI-style class path: slashes separate the packages and $ marks the nested class.
		/// </summary>
		private const string CLASS_NAME = "com/google/android/gms/games/Games$BaseGamesApiMethodImpl";
		public Games_BaseGamesApiMethodImpl(IntPtr ptr) : base(ptr)	{}

		public Games_BaseGamesApiMethodImpl(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1) 
		{
			base.CreateInstance(CLASS_NAME, arg_GoogleApiClient_1);
		}
	}
}
