using System;

namespace WPF.Common
{
    /// <summary>
    /// The logged-in user's session, filled by the login screen.
    /// </summary>
    public static class LoginInstance
    {
        public static string UserCD { get; set; }
        public static string CompanyCD { get; set; }
        public static string CompanyNM { get; set; }
        public static string PlantCD { get; set; }
        public static string PlantNM { get; set; }
        public static string BACD { get; set; }
        public static string BANM { get; set; }
        public static string SalesPointCD { get; set; }
        public static string SalesPointNM { get; set; }
        public static bool isHO { get; set; }
        public static bool isCabang { get; set; }
        public static bool isSettingChanged { get; set; }
        public static LoginProfile activeProfile { get; set; }
    }

    /// <summary>
    /// The profile the user logged in with: company and the open accounting period.
    /// </summary>
    public class LoginProfile
    {
        public string CompanyCD { get; set; }
        public string CompanyNM { get; set; }
        public string Address { get; set; }
        public string YEARCD { get; set; }
        public DateTime OpenDT { get; set; }
        public DateTime PERSTART { get; set; }
        public DateTime PEREND { get; set; }
    }
}
