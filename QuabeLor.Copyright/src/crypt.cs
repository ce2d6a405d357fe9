/*
 * Supplies the alphabet arithmetic behind the key classes: characters map to indices in
 * strConversao and back with wrap-around, and numbers and dates become fixed-width strings.
 * Encrypt wraps a payload in a random lead character, two parity checksums and a trailing
 * checksum, and chains each output character on the previous one. Decrypt reverses the chain and
 * verifies each check, returning "" on a mismatch. A round trip returns the payload upper-cased,
 * with characters outside the alphabet turned into the index-0 character.
 */
using System;

namespace QuabeLor.Copyright
{
    internal static class crypt
    {
        /// <summary>
        /// Replaced on every Encrypt call.
        /// </summary>
        private static Random valRandom;

        static string strConversao  = "9A2BCD1EF7GHIJ3KLM5NOPQ0RSTU8VW4XYZ6";
        static string strCifra      = "MF2TY6JL1OS8ADF";

        internal static int CharToIndex(char val)
        {
            // Characters outside the alphabet, including lowercase letters and '\0', map to 0, so
            // they cannot be told apart from the first alphabet character.
            int i = strConversao.IndexOf(val);
            if (i < 0) i = 0;
            return i;
        }

        internal static char IndexToChar(int val)
        {
            int lenval = strConversao.Length;

            // C# % keeps the sign of the dividend, so negative results are shifted up: -1 gives
            // the last alphabet character. Decrypt relies on this when subtracting.
            val %= lenval;
            if (val < 0) val += lenval;

            return strConversao[val];
        }


        internal static DateTime ConverteData(string strData)
        {
            // Hex day count from 2000-01-01; for example, "001E" is 30 days, giving 2000-01-31.
            int Dias = int.Parse(strData, System.Globalization.NumberStyles.HexNumber);
            DateTime Data = new DateTime(2000, 1, 1);
            Data = Data.AddDays(Dias);

            return Data;
        }

        internal static string ConverteData(DateTime Data)
        {
            DateTime DataRef = new DateTime(2000, 1, 1);
            TimeSpan Dif = Data.Date - DataRef.Date;
            // Pads the hex day count and keeps its last four digits, so 30 days becomes "001E".
            // Counts above FFFF lose their high digits.
            string strData = "0000" + Convert.ToInt64(Dif.Days).ToString("X");
            return strData.Substring(strData.Length - 4);
        }

        internal static string Encrypt(string strSource)
        {
            strSource = strSource.ToUpper();
            int Offset_1 = 0;
            int Offset_2 = 0;
            int i = 0;
            while (i < strSource.Length)
            {
                if (i % 2 == 0) Offset_1 += CharToIndex(strSource[i]);
                else Offset_2 += CharToIndex(strSource[i]);
                i++;
            }

            // Checksums wrap the index sums of even positions and of odd positions.
            string strTemp = IndexToChar(Offset_1 % strConversao.Length).ToString() +
                strSource +
                IndexToChar(Offset_2 % strConversao.Length).ToString();

            // The random lead character changes every later output character through the chained
            // offset, so the same input encrypts differently on each call.
            valRandom = new Random();
            int randNumber = valRandom.Next(0, strConversao.Length);
            strTemp = IndexToChar(randNumber) + strTemp;

            string strResult = "";
            int offset = 0;
            for (i = 0; i < strTemp.Length; i++)
            {
                // Each output index is the input index plus the previous output index plus the
                // cipher-key index, wrapped.
                strResult += IndexToChar(CharToIndex(strTemp[i]) + offset + CharToIndex(strCifra[i % strCifra.Length])).ToString();
                offset = CharToIndex(strResult[i]);
            }

            int ii = 0;
            for (i = 0; i < strResult.Length; i++)
            {
                ii += CharToIndex(strResult[i]);
            }
            // The trailing checksum over all output characters lets Decrypt reject mistyped keys
            // before unchaining.
            strResult += IndexToChar(ii % strConversao.Length).ToString();

            return strResult;
        }

        /// <summary>
        /// Expects Encrypt output of at least a few characters; the key constructors check the
        /// exact length before calling.
        /// </summary>
        internal static string Decrypt(string strSource)
        {
            strSource = strSource.ToUpper();
            int ii = 0;
            for (int i = 0; i < strSource.Length - 1; i++)
            {
                ii += CharToIndex(strSource[i]);
            }
            if ((ii % strConversao.Length) != (CharToIndex(strSource[strSource.Length - 1]))) return "";

            string strResult = "";
            int offset = 0;
            for (int i = 0; i < strSource.Length; i++)
            {
                // Subtracting the previous ciphertext index and the cipher-key index recovers each
                // character. The trailing checksum is decoded too and then dropped by the
                // Substring below.
                strResult += IndexToChar(CharToIndex(strSource[i]) - (offset + CharToIndex(strCifra[i % strCifra.Length]))).ToString();
                offset = CharToIndex(strSource[i]);
            }
            // Drops the random lead character and the decoded trailing checksum, leaving checksum,
            // payload, checksum.
            string strTemp = strResult.Substring(1, strResult.Length - 2);

            int Offset_1 = 0;
            int Offset_2 = 0;
            // Position i here is position i - 1 in the payload, so odd i covers the payload's even
            // positions, matching Offset_1 in Encrypt.
            for (int i = 1; i < strTemp.Length -1; i++)
            {
                if (i % 2 != 0) Offset_1 += CharToIndex(strTemp[i]);
                else Offset_2 += CharToIndex(strTemp[i]);
            }

            if(CharToIndex(strTemp[0]) != (Offset_1 % strConversao.Length)) return "";
            if(CharToIndex(strTemp[strTemp.Length - 1]) != (Offset_2 % strConversao.Length)) return "";

            return strTemp.Substring(1, strTemp.Length-2);
        }

        

        internal static long StringToLong(string Val)
        {
            long Result = 0;
            Val = Val.ToUpper();
            for (int i = 0; i < Val.Length; i++)
            {
                // Positional value in base L, where L is the alphabet length, most significant
                // digit first.
                Result += CharToIndex(Val[i]) * (long)Math.Pow(strConversao.Length, (Val.Length - (i + 1)));
            }
            return Result;
        }

        internal static string LongToString(long Val)
        {
            string strResult = "";
            int DivLen = strConversao.Length;

            // Peels off base-L digits, least significant first. A value of 0 yields the single
            // index-0 character.
            while ((Val / DivLen) >= 1)
            {
                strResult = IndexToChar((int)Val % DivLen) + strResult;
                Val /= DivLen;
            }
            strResult = IndexToChar((int)Val) + strResult;
            return strResult;
        }

        internal static string LongToString(long Val, int LenString)
        {
            string strResult = "";
            int DivLen = strConversao.Length;

            while ((Val / DivLen) >= 1)
            {
                strResult = IndexToChar((int)Val % DivLen) + strResult;
                Val /= DivLen;
            }
            strResult = IndexToChar((int)Val) + strResult;

            if(strResult.Length > LenString) return "";

            // '9' sits at index 0 of strConversao, so the padding adds zero digits and
            // StringToLong reads the same value. Returns "" when the value needs more than
            // LenString digits.
            return strResult.PadLeft(LenString, '9');
        }

    }
}
