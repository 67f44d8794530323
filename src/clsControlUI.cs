/*
 * Keeps settings through FcSqlDBMaster.Function, encrypts and decrypts passwords with AES keyed by
 * an e-mail address, and mails approval links. sendemail reads the sender address, host, SMTP
 * server, port and stored password from GetXML. It decrypts that password with the sender address
 * as the key, so the stored value must come from encriptpassword with that same address.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace SCRAP_WEB
{
    public class clsControlUI
    {
        static readonly byte[] salt = Encoding.ASCII.GetBytes("SCRAP_WEB.clsControlUI");

        public static void WriteSetting(string key, string value)
        {
            new FcSqlDBMaster.Function().WriteSetting(key, value);
        }

        public static string GetXML(string key)
        {
            return new FcSqlDBMaster.Function().GetXML(key);
        }

        // AES keyed by the e-mail address, so only that address decrypts the password.
        static SymmetricAlgorithm CreateAes(string email)
        {
            Aes aes = Aes.Create();
            // PBKDF2 runs over the address with the fixed salt and 1000 iterations. The first 32
            // bytes form an AES-256 key and the next 16 the IV, so changing the salt, the count or
            // that order leaves earlier ciphertexts impossible to decrypt. A null address counts
            // as empty.
            using (Rfc2898DeriveBytes keys = new Rfc2898DeriveBytes(email ?? string.Empty, salt, 1000))
            {
                aes.Key = keys.GetBytes(32);
                aes.IV = keys.GetBytes(16);
            }
            return aes;
        }

        public static string encriptpassword(string email, string password)
        {
            using (SymmetricAlgorithm aes = CreateAes(email))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(password ?? string.Empty);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public static string decriptpassword(string email, string password)
        {
            if (string.IsNullOrEmpty(password))
                return string.Empty;
            using (SymmetricAlgorithm aes = CreateAes(email))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                // Input that is not Base64 throws FormatException here.
                byte[] cipher = Convert.FromBase64String(password);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        // Mails the approver of this level a link to Approve.aspx; "" when sent, else the error's message.
        public static string sendemail(string level, string message, string emailto)
        {
            try
            {
                string email = GetXML("email");
                // The recipient goes into the link as UTF-8 Base64, URL-encoded because Base64 may
                // contain '+', '/' and '='.
                string link = "http://" + GetXML("hostip") + "/Approve.aspx?user="
                    + HttpUtility.UrlEncode(Convert.ToBase64String(Encoding.UTF8.GetBytes(emailto)));
                using (MailMessage mail = new MailMessage(email, emailto, message, "Approve level " + level + ": " + link))
                using (SmtpClient smtp = new SmtpClient(GetXML("smtp"), int.Parse(GetXML("port"))))
                {
                    smtp.Credentials = new NetworkCredential(email, decriptpassword(email, GetXML("password")));
                    smtp.Send(mail);
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                // Any failure, such as a port that int.Parse rejects or a failed send, is returned
                // as its message rather than thrown.
                return ex.Message;
            }
        }
    }
}
