/*
 * Result, callback and enum types for a Unity Facebook SDK layer. Every result interface extends
 * IResult, so callers get error text, a parsed dictionary, the raw string and a cancel flag, plus
 * fields specific to each request kind. FacebookDelegate is constrained to IResult, so one generic
 * callback type serves every result kind. Internal interfaces describe a mobile callback handler
 * that takes string messages and a wrapper for static calls on an Android Java class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// T must implement IResult, so a handler can always check Error and Cancelled before it reads
    /// fields specific to the result kind.
    /// </summary>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum FacebookUnityPlatform
    {
        Unknown = 0,
        Android = 1,
        IOS = 2,
        WebGL = 3,
        WebPlayer = 4,
    }

    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod
    {
        GET = 0,
        POST = 1,
        DELETE = 2,
    }

    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
        string TargetUrl { get; }
        string Ref { get; }
        IDictionary<string, object> Extras { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
        Texture2D Texture { get; }
    }

    public interface IGroupCreateResult : IResult
    {
        string GroupId { get; }
    }

    internal interface IInternalResult : IResult
    {
        string CallbackId { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public delegate void InitDelegate();

    public enum OGActionType
    {
        SEND = 0,
        ASKFOR = 1,
        TURN = 2,
    }

    public enum ShareDialogMode
    {
        AUTOMATIC = 0,
        NATIVE = 1,
        WEB = 2,
        FEED = 3,
    }
}

namespace Facebook.Unity.Mobile
{
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        void OnAppInviteComplete(string message);
        void OnFetchDeferredAppLinkComplete(string message);
        void OnRefreshCurrentAccessTokenComplete(string message);
    }
}

namespace Facebook.Unity.Mobile.Android
{
    internal interface IAndroidJavaClass
    {
        /// <summary>
        /// The generic overload returns a value of type T, while the void overload passes its
        /// arguments as a params array.
        /// </summary>
        T CallStatic<T>(string methodName);
        void CallStatic(string methodName, params object[] args);
    }
}
