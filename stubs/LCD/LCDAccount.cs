// Stands in for the maker's platform SDK (LCD): the account that a sign-in answers with.
namespace LCD
{
    public class LCDAccount
    {
        public string userId;
        public string accessToken;
    }
}
