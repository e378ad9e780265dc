namespace NordaDor.DTOs
{
    /// <summary>
    /// What a new release is made from.
    /// </summary>
    public class CreateReleaseRequestDto
    {
        public string Name { get; set; } = "";
    }
}
