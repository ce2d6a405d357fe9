/*
 * Reports the outcome of a sale: Error gives Ok false with a message and no DocumentoID, while
 * Success gives Ok true with the id and a null message.
 */
namespace SelsaBex
{
    public class SaleResult
    {
        public bool Ok { get; set; }
        public string ErroMessage { get; set; }
        public long? DocumentoID { get; set; }

        public static SaleResult Error(string message)
        {
            return new SaleResult
            {
                Ok = false,
                ErroMessage = message
            };
        }

        public static SaleResult Success(long documentoID)
        {
            return new SaleResult
            {
                Ok = true,
                DocumentoID = documentoID
            };
        }
    }
}
