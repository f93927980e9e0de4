/*
 * Plain property holders for a token and its secret, with the access variant adding a user ID and
 * screen name.
 */
using UnityEngine;

namespace Twitter
{
	public class RequestTokenResponse
	{
		public string Token { get; set;}
		public string TokenSecret { get; set;}     
	}

	public class AccessTokenResponse
	{
		public string Token { get; set;}
		public string TokenSecret { get; set;}
		public string UserId { get; set;}
		public string ScreenName { get; set;}
	}
}
