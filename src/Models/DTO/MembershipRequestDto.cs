namespace NordaDor.Models.DTO
{
    /// <summary>
    /// A user's request to join a project.
    /// </summary>
    public class MembershipRequestDto
    {
        public int RequestId { get; set; }
        public int ProjectId { get; set; }
        public int UserId { get; set; }
        public ProjectMembershipRequestStatus Status { get; set; }
    }
}
