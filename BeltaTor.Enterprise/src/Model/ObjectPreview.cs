namespace BeltaTor.Enterprise.Model
{
    /// <summary>
    /// One preview entry: a name, whether the link is direct, and its change type.
    /// </summary>
    public class ObjectPreview
    {
        public string Name { get; set; }
        
        public bool Direct { get; set; }
        
        public PreviewChangeType Change { get; set; }
    }
}
