namespace NordaDor.Models.DTO
{
    /// <summary>
    /// A member of a project with the role they hold there.
    /// </summary>
    public class ProjectUserDto
    {
        public int UserId { get; set; }
        public string Username { get; set; } = "";
        public ProjectRole Role { get; set; }
    }
}
