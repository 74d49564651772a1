/*
 * Hooks the app's custom WebView element into the Android WebView. WAWebViewClient turns
 * main-frame navigations into the element's NavigatingCommand, and page loads and errors into
 * NavigatedCommand. It also copies the page title into PageTitle. After each page load it injects
 * invokeCSharpAction, which calls the JSBridge object registered as "jsBridge", and that raises
 * JsActionExecutedCommand with the string the page sent.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Webkit;
using Java.Interop;
using LMS.App.UI.Components;
using System;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebView = LMS.App.UI.Components.WebView;

namespace LMS.App.Droid.Renderers
{
	public class WebViewRenderer : Xamarin.Forms.Platform.Android.WebViewRenderer
	{
		public WebViewRenderer(Context context) : base(context)
		{ }

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement is WebView webView)
			{
				// The cache is cleared and both the client and the bridge are bound to this
				// element. Only the custom WebView subtype gets them.
				Control.ClearCache(true);
				Control.SetWebViewClient(new WAWebViewClient(webView));
				Control.AddJavascriptInterface(new JSBridge(webView), "jsBridge");
				var cookies = CookieManager.Instance;
				cookies.SetAcceptCookie(true);

				// Third-party cookie acceptance is set per WebView and exists only from API 21.
				if ((int)Build.VERSION.SdkInt >= 21)
				{
					cookies.SetAcceptThirdPartyCookies(Control, true);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Workaround for WebView's default behavior - due to the native WebView being asynchronous, navigating away from a WebView will not destroy it immediately.
				// It'll usually be destroyed during garbage collection, but that's nondeterministic. The WebView still uses processor and network resources while it's alive, so this workaround
				// explicitly kills it.

				var script = "var e1=document.createEvent('Event'); e1.initEvent('beforeunload', true, true); window.dispatchEvent(e1);" +
				             " var e2=document.createEvent('Event'); e2.initEvent('unload', true, true); window.dispatchEvent(e2);";

				// EvaluateJavascript is available from API 19. Older versions run the script
				// through a javascript: URL.
				if ((int)Build.VERSION.SdkInt >= 19)
				{
					Control.EvaluateJavascript(script, null);
				}
				else
				{
					Control.LoadUrl("javascript:" + script);
				}
			}

			base.Dispose(disposing);
		}
	}

	class WAWebViewClient : WebViewClient
	{
		/// <summary>
		/// Injected after every page load. Pages call invokeCSharpAction(data) to reach
		/// JSBridge.InvokeAction.
		/// </summary>
		const string JavascriptFunction = "function invokeCSharpAction(data){jsBridge.invokeAction(data);}";
		protected WebView _webView;

		public WAWebViewClient(WebView webView)
		{
			_webView = webView;
		}

		[Obsolete]
		public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
		{
			var e = new WebViewNavigatingInfo();
			e.Url = url;
			_webView.NavigatingCommand?.Execute(e);
			// Returning true stops the WebView from loading the URL. A NavigatingCommand handler
			// can set Cancel to block navigation, and with no command it loads normally.
			return e.Cancel;
		}

		public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, IWebResourceRequest request)
		{
			// Subframe navigations (iframes) get default handling and never reach
			// NavigatingCommand.
			if (!request.IsForMainFrame)
			{
				return base.ShouldOverrideUrlLoading(view, request);
			}

			var e = new WebViewNavigatingInfo();
			e.Url = request.Url.ToString();
			_webView.NavigatingCommand?.Execute(e);
			return e.Cancel;
		}

		public override void OnPageFinished(Android.Webkit.WebView view, string url)
		{
			base.OnPageFinished(view, url);
			// The function is defined again on each page, since a new document drops earlier
			// scripts.
			view.EvaluateJavascript(JavascriptFunction, null);
			var e = new WebViewNavigatedInfo()
			{
				Url = url,
				Result = WebNavigationResult.Success
			};
			_webView.NavigatedCommand?.Execute(e);
			((IElementController)_webView)?.SetValueFromRenderer(WebView.PageTitleProperty, view.Title);
		}

		public override void OnReceivedError(Android.Webkit.WebView view, IWebResourceRequest request, WebResourceError error)
		{
			base.OnReceivedError(view, request, error);
			// Errors from subresources or iframes are ignored. Only main-frame failures are
			// reported, with timeouts kept apart from other failures.
			if (!request.IsForMainFrame)
			{
				return;
			}
			var e = new WebViewNavigatedInfo();
			e.Url = request.Url.ToString();
			if (error.ErrorCode == ClientError.Timeout)
			{
				e.Result = WebNavigationResult.Timeout;
			}
			else
			{
				e.Result = WebNavigationResult.Failure;
			}
			_webView.NavigatedCommand?.Execute(e);
		}
	}

	public class JSBridge : Java.Lang.Object
	{
		readonly WebView _webViewInstance;

		public JSBridge(WebView webViewInstance)
		{
			_webViewInstance = webViewInstance;
		}

		/// <summary>
		/// Both attributes are needed to expose the method to page JavaScript as
		/// jsBridge.invokeAction.
		/// </summary>
		[JavascriptInterface]
		[Export("invokeAction")]
		public void InvokeAction(string data)
		{
			_webViewInstance.JsActionExecutedCommand?.Execute(data);
		}
	}
}
