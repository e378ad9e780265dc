namespace NordaDor.Models.DTO
{
    /// <summary>
    /// Public information about a user.
    /// </summary>
    public class UserInfoDto
    {
        public int UserId { get; set; }
        public string Username { get; set; } = "";
        public string Bio { get; set; } = "";
    }
}
