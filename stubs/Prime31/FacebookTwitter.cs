/*
 * Stand-ins for the Facebook and Twitter plug-ins: a login call marks the user logged in, and a
 * post is printed and hands the caller no error.
 */
using System;

public static class FacebookAndroid
{
	static bool loggedIn;

	public static bool isSessionValid()
	{
		return loggedIn;
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		loggedIn = true;
	}
}

public class Facebook
{
	public static Facebook instance = new Facebook();

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		Console.WriteLine("Facebook: posted a {0} byte image: {1}", image.Length, message);
		completionHandler(null, message);
	}
}

public static class TwitterAndroid
{
	static bool loggedIn;

	public static bool isLoggedIn()
	{
		return loggedIn;
	}

	public static void showLoginDialog()
	{
		loggedIn = true;
	}

	public static void postUpdateWithImage(string status, byte[] image)
	{
		Console.WriteLine("Twitter: posted a {0} byte image: {1}", image.Length, status);
	}
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Console.WriteLine(obj);
		}
	}
}
