namespace NordaDor.Models.DTO
{
    /// <summary>
    /// A release of a project.
    /// </summary>
    public class ReleaseDto
    {
        public int ReleaseId { get; set; }
        public int ProjectId { get; set; }
        public string Name { get; set; } = "";
    }
}
