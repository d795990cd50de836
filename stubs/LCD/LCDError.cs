// Stands in for the maker's platform SDK (LCD.Bank): the error a bank call answers with
// (User: the player cancelled; Network; System).
namespace LCD.Bank
{
    public class LCDError
    {
        public enum ErrorType
        {
            User,
            Network,
            System
        }

        public ErrorType errorType;
        public int errorCode;
        public string errorMessage;

        public LCDError(ErrorType errorType, int errorCode, string errorMessage)
        {
            this.errorType = errorType;
            this.errorCode = errorCode;
            this.errorMessage = errorMessage;
        }

        public override string ToString()
        {
            return errorType + " (" + errorCode + "): " + errorMessage;
        }
    }
}
