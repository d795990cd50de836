// Stands in for the maker's platform SDK (LCD.Bank): the player's hard-currency (gem) wallet.
namespace LCD.Bank
{
    public class Wallet
    {
        /// <summary>The gem balance when the wallet was read.</summary>
        public int balance;

        public Wallet(int balance)
        {
            this.balance = balance;
        }
    }
}
