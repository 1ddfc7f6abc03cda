namespace com.quavanex.catjsystem.catjsyhttp
{
	/// <summary>
	/// HTTP status codes the local server answers with.
	/// </summary>
	public class HTTPStatus
	{
		/// <summary>
		/// 304: the client's copy is still current (If-Modified-Since).
		/// </summary>
		public const int SC_NOT_MODIFIED = 304;

		/// <summary>
		/// 401: the request carries no valid credentials.
		/// </summary>
		public const int SC_UNAUTHORIZED = 401;

		private HTTPStatus()
		{
		}
	}
}
