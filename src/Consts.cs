namespace Plugin {
    public static class Consts {
        public const int    PluginLicenseModuleId = 21016318;
        public const string IikoUserPin           = "<IIKO_USER_PIN>";
        public const string SentryDsn             = "https://<SENTRY_KEY>@sentry.example/41";
        public const string ElkUrl                = "https://logs.elk.example";

        public const string ReleaseVersion = "0.1.162";
        #if DEBUG
            public const string ReleaseType = "dev";
        #else
        public const string ReleaseType = "release";
        #endif
        public const string ProjectName = "iiko-sdk-v7";
    }
}
