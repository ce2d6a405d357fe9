/*
 * Hashes a string down to a fixed number of alphabet characters by summing its character codes
 * with a fixed key, block by block. ConverteToKey and ConverteToNumber expose crypt's character
 * mapping.
 */
using System;

namespace QuabeLor.Copyright
{
    public class Encryption
    {
        /// <summary>
        /// The input is split into lenReturn consecutive blocks of DivLen = ceil(length /
        /// lenReturn) characters. Each block's character codes, plus the key characters at the same
        /// positions, are summed and wrapped by IndexToChar. For example, 10 characters with
        /// lenReturn 4 give DivLen 3 and blocks 0–2, 3–5, 6–8 and 9. Inputs shorter than lenReturn
        /// return "".
        /// </summary>
        public static string Encrypt(string strInput, int lenReturn)
        {
            string strResult = "";
            string key = "GJTEI639SADF045BSTEMTGTYS";
            if (strInput.Length < lenReturn) return "";
            int DivLen = (int)Math.Ceiling((decimal)strInput.Length / (decimal)lenReturn);
            for (int j = 0; j < lenReturn; j++)
            {
                int soma = 0;
                // The length test ends trailing blocks early. With 9 characters and lenReturn 4,
                // the last block starts at 9, stays empty and contributes IndexToChar(0).
                for (int i = 0; i < DivLen && strInput.Length > (i + (j * DivLen)); i++)
                {
                    soma += strInput[i + (j * DivLen)] + key[(i + (j * DivLen)) % key.Length];
                }
                strResult += crypt.IndexToChar(soma);
            }
            return strResult;
        } 

        public static char ConverteToKey(int Number)
        {
            return crypt.IndexToChar(Number);
        }

        public static int ConverteToNumber(char Key)
        {
            return crypt.CharToIndex(Key);
        }

    }
}
