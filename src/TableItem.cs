namespace DrateRo.WelriTec
{
    /// <summary>
    /// One row of a list: the caption, the item's numeric id as text, and its drawable.
    /// </summary>
    public class TableItem
    {
        public string Heading { get; set; }
        public string SubHeading { get; set; }
        public int ImageResourceId { get; set; }
    }
}
