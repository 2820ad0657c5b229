/*
 * Attaches a fixed user name and password to each RestSharp request as network credentials.
 */
using RestSharp;
using RestSharp.Authenticators;
using System.Net;

namespace DoorAndroid
{
    public class DigestAuthenticator : IAuthenticator
    {
        private readonly string _user;
        private readonly string _pass;

        public DigestAuthenticator(string user, string pass)
        {
            _user = user;
            _pass = pass;
        }

        public void Authenticate(IRestClient client, IRestRequest request)
        {
            // No auth header is built here; the request's HTTP layer uses these credentials to
            // answer server challenges.
            request.Credentials = new NetworkCredential(_user, _pass);
        }
    }
}
