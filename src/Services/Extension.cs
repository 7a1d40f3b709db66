namespace GalsaNor.Services
{
    public class Extension
    {
        /// <summary>
        /// Validates an Email address.
        /// </summary>
        /// <param name="email">The Email address</param>
        /// <returns>true or false</returns>
        public static bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                // Rejects input the parser accepts but rewrites, such as a display name around the
                // address.
                return addr.Address == email;
            }
            catch
            {
                // Null, empty or malformed input throws, so it counts as invalid.
                return false;
            }
        }
    }
}
