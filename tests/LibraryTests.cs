/*
 * From a client, the wrapper records its Java class path, with the client as sole argument, in
 * JavaObjWrapper.Objects under its raw handle; from a handle, it keeps that handle.
 */
using System;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games;
using Google.Developers;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void MethodImplIsMadeForAClientOrWrapsAHandle()
    {
        var client = new GoogleApiClient(new IntPtr(42));
        var call = new Games_BaseGamesApiMethodImpl<Result>(client);
        var made = JavaObjWrapper.Objects[call.RawObject];
        Assert.Equal("com/google/android/gms/games/Games$BaseGamesApiMethodImpl", made.Key);
        Assert.Same(client, Assert.Single(made.Value));

        Assert.Equal(new IntPtr(42), new Games_BaseGamesApiMethodImpl<Result>(new IntPtr(42)).RawObject);
    }
}
