namespace GalsaNorMobile.Class.DataBase
{
    // One section of the terms and conditions: its text in HTML.
    public class JobClassModel
    {
        public string Description { get; set; }
    }
}
