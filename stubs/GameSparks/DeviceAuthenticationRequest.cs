// Stand-in for the GameSparks SDK's device sign-in: the request is answered on this machine,
// at once and without errors (there is no server to refuse it).
using System;

namespace GameSparks.Api.Responses
{
	public class AuthenticationResponse
	{
		public bool HasErrors { get; internal set; }
	}
}

namespace GameSparks.Api.Requests
{
	using GameSparks.Api.Responses;

	public class DeviceAuthenticationRequest
	{
		public void Send(Action<AuthenticationResponse> callback)
		{
			var response = new AuthenticationResponse { HasErrors = false };
			if (callback != null) callback(response);
		}
	}
}
