using System.ComponentModel.DataAnnotations;

namespace NordaDor.DTOs
{
    /// <summary>
    /// Request DTO for obtaining tokens
    /// </summary>
    public class TokenRequestDto
    {
        /// <summary>
        /// Username for authentication
        /// </summary>
        public string Username { get; set; } = "";

        /// <summary>
        /// Refresh token for refreshing access tokens
        /// </summary>
        public string RefreshToken { get; set; } = "";
    }
}
