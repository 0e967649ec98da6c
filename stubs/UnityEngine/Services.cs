// Stand-ins for the services the game talks to through the Unity engine: the sign-in service behind Social
// (UnityEngine.SocialPlatforms), the ad service (UnityEngine.Advertisements) and WWW downloads.
// Sign-in succeeds with the user name the host sets (Social.SignInUserName, or the SIGNIN_USER variable)
// and fails when there is none; ads answer with the result the host sets, Finished unless set.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine {
	public static class Social {
		class LocalUser : ILocalUser {
			public bool authenticated { get; set; }
			public string userName { get; set; }
			public void Authenticate(Action<bool> callback) {
				authenticated = !string.IsNullOrEmpty(SignInUserName);
				userName = authenticated ? SignInUserName : "";
				Console.WriteLine(authenticated ? "[sign-in] signed in as " + userName : "[sign-in] failed: no user");
				callback(authenticated);
			}
		}
		static LocalUser user = new LocalUser();
		/// <summary>Host side: who signs in; null or empty makes sign-in fail.</summary>
		public static string SignInUserName = Environment.GetEnvironmentVariable("SIGNIN_USER");
		internal static void Reset() { user = new LocalUser(); SignInUserName = Environment.GetEnvironmentVariable("SIGNIN_USER"); }
		public static ILocalUser localUser { get { return user; } }
		public static void ShowAchievementsUI() { Console.WriteLine("[sign-in] shows the achievements of " + user.userName); }
		public static void ShowLeaderboardUI() { Console.WriteLine("[sign-in] shows the leaderboards of " + user.userName); }
	}

	public class WWW : IDisposable {
		readonly Task<byte[]> load;
		public readonly string url;
		public WWW(string url) {
			this.url = url;
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
				load = new HttpClient().GetByteArrayAsync(uri);
			else
				load = Task.Run(() => File.ReadAllBytes(uri != null && uri.IsFile ? uri.LocalPath : url));
		}
		public bool isDone { get { return load.IsCompleted; } }
		public string error { get { return load.IsFaulted ? load.Exception.InnerException.Message : null; } }
		public byte[] bytes { get { return isDone && !load.IsFaulted ? load.Result : new byte[0]; } }
		public Texture2D texture {
			get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; }
		}
		public void Dispose() { }
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}
	public static class Advertisement {
		/// <summary>Host side: what the next ads answer.</summary>
		public static ShowResult Result = ShowResult.Finished;
		public static bool isReady(string zone) { return true; }
		public static void Show(string zone, ShowOptions options) {
			Console.WriteLine("[ads] shows " + zone + ": " + Result);
			if (options != null && options.resultCallback != null) options.resultCallback(Result);
		}
	}
}
