namespace NordaDor.Models.DTO
{
    /// <summary>
    /// A project as the hub sends it.
    /// </summary>
    public class ProjectDto
    {
        public int ProjectId { get; set; }
        public string Name { get; set; } = "";
        public string? Description { get; set; }
    }
}
