// Stand-in for UnityHTTP's Response: the status code and body text of a finished Request
// (status 0 when the request never reached a server).
namespace HTTP
{
	public class Response
	{
		public int status;
		public string Text;

		public Response(int status, string text)
		{
			this.status = status;
			Text = text;
		}
	}
}
