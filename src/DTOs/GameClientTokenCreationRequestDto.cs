namespace NordaDor.DTOs
{
    /// <summary>
    /// What a new game client token is made from.
    /// </summary>
    public class GameClientTokenCreationRequestDto
    {
        public string Label { get; set; } = "";
        public GameClientTokenType Type { get; set; }
        public DateTime ExpiryTime { get; set; }
    }
}
