using Awesomium.Core;

namespace Dorleren.Omt.Express.UI.Sso
{
	/// <summary>
	/// Custom implementation of <see cref="IResourceInterceptor"/> to assist Awesomium with HTML POST requests.
	/// The HTML POST request contains the information that the website is expecting at login and will include
	/// information like the username and password.
	/// </summary>
	public class AwesomiumPostHandler : IResourceInterceptor
	{
		/// <summary>
		/// The HTML post body data should be set here.
		/// </summary>
		public string PostBody { get; set; }

		/// <summary>
		/// This function will be called anytime Awesomium tries to connect to a website to help moderate
		/// that call. If <see cref="PostBody"/> is set, this function is expected to insert that body
		/// information into the request by setting headers appropriately and inserting the data.
		/// </summary>
		/// <param name="request">The request information to appropriately moderate.</param>
		/// <returns>Returns null, it's up to this function to edit the request directly.</returns>
		public ResourceResponse OnRequest(ResourceRequest request)
		{
			// PostBody is applied to exactly one request and then cleared, so only the next
			// outgoing request becomes a POST; every later request passes through unchanged.
			if (!string.IsNullOrWhiteSpace(PostBody))
			{
				// Force the request to use the POST method.
				request.Method = "POST";

				// Set the content type.
				request.AppendExtraHeader("Content-Type", "application/x-www-form-urlencoded");

				// Set the appropriate body.
				request.AppendUploadBytes(PostBody, (uint)PostBody.Length);
			}

			// Reset for good measure.
			PostBody = null;

			// Return null, as we didn't directly alter the response.
			return null;
		}

		/// <summary>
		/// This function will be called anytime Awesomium tries to navigate to a new website to allow for that
		/// navigation. <see cref="OnRequest"/> will be called first if a request is needed for the next website
		/// to load, so this function can be ignored.
		/// </summary>
		public bool OnFilterNavigation(NavigationRequest request)
		{
			// This function can be ignored, since the above function can be used to properly direct
			// where Awesomium should be going.
			return false;
		}

		/// <summary>
		/// Initializes a new post handler.
		/// </summary>
		public AwesomiumPostHandler()
		{
		}
	}
}
