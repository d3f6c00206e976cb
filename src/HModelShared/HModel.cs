namespace HModelShared
{
    /// <summary>
    /// The extra data an HModel carries in its Model's Tag: the diffuse texture to use, whether the
    /// model is animated and, if it is, its skinning data.
    /// </summary>
    public class HModel
    {
        #region Members
        bool bolIsAnimated;
        string diffuseMapFilePath;
        SkinningData skinningData;
        #endregion

        #region Properties
        public bool BolIsAnimated
        {
            get { return bolIsAnimated; }
        }

        /// <summary>
        /// Asset name of the model's diffuse texture, such as Models\Other\boyBox_dif.
        /// </summary>
        public string DiffuseMapFilePath
        {
            get { return diffuseMapFilePath; }
        }

        /// <summary>
        /// Clips and skeleton of an animated model; null for a static one.
        /// </summary>
        public SkinningData SkinningData
        {
            get { return skinningData; }
        }
        #endregion

        #region Constructor
        public HModel(string diffuseMapFilePath, bool bolIsAnimated, SkinningData skinningData)
        {
            this.diffuseMapFilePath = diffuseMapFilePath;
            this.bolIsAnimated = bolIsAnimated;
            this.skinningData = skinningData;
        }
        #endregion
    }
}
