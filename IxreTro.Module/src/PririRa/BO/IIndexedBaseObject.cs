namespace PririRa.BO
{
    public interface IIndexedBaseObject
    {
        /// <summary>
        /// The index of this object
        /// </summary>
        int Index { get; set; }
        
        /// <summary>
        /// The Name of this object
        /// </summary>
		string Bezeichnung { get; set; }
		
		void Save();
		void Delete();
    }
}
