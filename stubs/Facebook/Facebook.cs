// Stand-in for the Facebook SDK for Unity, written for this project: only what src/ calls. There is no
// Facebook here: dialogs answer at once as cancelled and Pay answers unpaid.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IAppInviteResult : IResult { }

    public interface IPayResult : IResult { }

    // Every answer of this stand-in: cancelled, no error.
    internal class CancelledResult : IAppInviteResult, IPayResult
    {
        public CancelledResult(string rawResult)
        {
            RawResult = rawResult;
        }

        public string Error { get { return null; } }
        public string RawResult { get; private set; }
        public bool Cancelled { get { return true; } }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp() { }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                if (callback != null)
                {
                    callback(new CancelledResult("{\"cancelled\":true}"));
                }
            }
        }

        public static class Canvas
        {
            // There is no payment service here: the order is never paid.
            public static void Pay(
                string product,
                string action,
                int quantity,
                int? quantityMin,
                int? quantityMax,
                string requestId,
                string pricepointId,
                string testCurrency,
                FacebookDelegate<IPayResult> callback)
            {
                if (callback != null)
                {
                    string quoted = (product ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");
                    callback(new CancelledResult("{\"status\":\"unpaid\",\"product\":\"" + quoted + "\"}"));
                }
            }
        }
    }
}

namespace Facebook.Unity.Example
{
    // Base of the SDK's example menus: an IMGUI page drawn by GetGui, with the last answer below it.
    public abstract class MenuBase : MonoBehaviour
    {
        protected string LastResponse = string.Empty;

        protected abstract void GetGui();

        protected void LabelAndTextField(string label, ref string text)
        {
            GUILayout.Label(label);
            text = GUILayout.TextField(text);
        }

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        protected void HandleResult(IResult result)
        {
            if (result.Cancelled)
            {
                LastResponse = "Cancelled Response:\n" + result.RawResult;
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                LastResponse = "Error Response:\n" + result.Error;
            }
            else
            {
                LastResponse = "Success Response:\n" + result.RawResult;
            }
            Debug.Log(LastResponse);
        }

        protected void OnGUI()
        {
            GetGui();
            if (!string.IsNullOrEmpty(LastResponse))
            {
                GUILayout.Label(LastResponse);
            }
        }
    }
}

namespace Facebook.MiniJSON
{
    // Empty: only there for the using in src/Facebook/Unity/Example/Pay.cs.
    public static class Json { }
}
