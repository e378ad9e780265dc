namespace NordaDor.Entities
{
    /// <summary>
    /// A user's membership of a project.
    /// </summary>
    public class ProjectUserEntity
    {
        public int UserId { get; set; }
        public int ProjectId { get; set; }
        public ProjectRole Role { get; set; }
    }
}
