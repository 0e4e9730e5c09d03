namespace JsonRPC.Shared.Models.Dialog
{
    public class Line
    {
        public int Id { get; set; }
        public int MovieId { get; set; }
        public int CharacterId { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// When no character is found the name is empty and the line reads ": text".
        /// </summary>
        public override string ToString() => $"{Static.MovieDialogs.GetCharacter(CharacterId)?.Name}: {Text}";
    }
}
