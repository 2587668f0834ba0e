namespace SharedVisualizationModule
{
    public class SharedVisualizationModuleMagicStrings
    {
        public class Settings
        {
            /// <summary>
            /// Keys for the three treepie type settings; each value must stay distinct.
            /// </summary>
            public const string FIRST_TREEPIE_TYPE_KEY = "FirstTreepieType";
            public const string SECOND_TREEPIE_TYPE_KEY = "SecondTreepieType";
            public const string THIRD_TREEPIE_TYPE_KEY = "ThirdTreepieType";
        }
    }
}
