/*
 * Static regex checks for user input: an 11-digit phone number starting with 1, a 6–18 character
 * password starting with a letter or digit, and an email address shape.
 */
using System.Text.RegularExpressions;

namespace DoorAndroid
{
    public class CheckValid
    {
        protected CheckValid() {}

        public static bool Phone(string number)
        {
            return Regex.IsMatch(number, @"^1\d{10}$");
        }

        public static bool Password(string password)
        {
            return Regex.IsMatch(password, @"^[a-zA-Z0-9]\w{5,17}$");
        }

        public static bool Email(string email)
        {
            return Regex.IsMatch(email, @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
        }

    }
}
