namespace JsonRPC.Shared.Models.Dialog
{
    /// <summary>
    /// A character of one movie; Line.CharacterId refers to its Id.
    /// </summary>
    public class Character
    {
        public int Id { get; set; }
        public int MovieId { get; set; }
        public string Name { get; set; }
    }
}
