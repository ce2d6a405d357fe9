using System;

namespace MDBinterfaceBusiness {
    public class MDBinterfaceTools {
		/// <summary>
		/// Scales the raw coin count and shifts the decimal point. For example, value 7, coinScale
		/// 5 and 2 places give 35 / 100 = 0.35.
		/// </summary>
		public static decimal ConvertToMoney(int value, int decimalPlaces, int coinScale ) {
            decimal decvalue = value;
            decimal pow = (decimal)Math.Pow(10, decimalPlaces);
            decvalue *= coinScale;
            return decvalue / pow;
		}
		/// <summary>
		/// Prints the fraction with as many digits as decimal places, after a comma, and a euro
		/// sign. For example, 7, 2 and 5 give "0,35€". The product can overflow int.
		/// </summary>
		public static string ConvertToMoneyAsStr(int value, int decimalPlaces, int coinScale ) {
            int intvalue = value;
            int pow = (int)Math.Pow(10, decimalPlaces);
            intvalue *= coinScale;
            int decpart = intvalue % pow;
            int intpart = intvalue / pow;
            return string.Format("{0},{1}€", intpart, decpart.ToString("D" + decimalPlaces));

        }
		
        /// <summary>
        /// Most significant bit first. For example, 5 gives "00000101".
        /// </summary>
        public static string ByteToBinary(byte val) {
            byte check = 128;
            string str = "";
            for (int i = 0; i < 8; i++) {
                if ((val & check) != 0)
                    str += "1";
                else str += "0";
                check >>= 1;
            }
            return str;
            
        }
    }
}
