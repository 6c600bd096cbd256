namespace ud_ImageSlideShow.Data
{
    /// <summary>The image categories of slide show modules, in the table ud_ImageSlideShowCategory.</summary>
    public class DBImageSlideShowCategory
    {
        public void DeleteByModule(int moduleId)
        {
            DBHelper.ExecuteNonQuery("DELETE FROM ud_ImageSlideShowCategory WHERE ModuleID = @p0", moduleId);
        }
    }
}
