// Stand-in for Easy Mobile's settings asset (EM_Settings) and its Achievement entries (EasyMobile): no achievements are configured.
namespace EasyMobile
{
    public class Achievement
    {
        public string Name { get; set; }
        public string Id { get; set; }
    }

    public class GameServicesSettings
    {
        public Achievement[] Achievements { get; set; } = new Achievement[0];
    }

    public static class EM_Settings
    {
        public static GameServicesSettings GameServices { get; } = new GameServicesSettings();
    }
}
