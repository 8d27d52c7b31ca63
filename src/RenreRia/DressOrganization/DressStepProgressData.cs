namespace RenreRia.DressOrganization
{
    /// <summary>
    /// One step of the dress preparation: its share of the whole progress and how far it is (0..1).
    /// </summary>
    public class DressStepProgressData
    {
        private float mStepProportion;
        private System.Func<float> mStepProgressGetter;

        public DressStepProgressData(float pStepProportion, System.Func<float> pStepProgressGetter)
        {
            mStepProportion = pStepProportion;
            mStepProgressGetter = pStepProgressGetter;
        }

        public float StepProportion
        {
            get { return mStepProportion; }
        }

        public float StepProgress
        {
            get { return mStepProgressGetter(); }
        }
    }
}
