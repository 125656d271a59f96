namespace AutoUpdater.Models
{
    public class Settings
    {
        public bool PeriodicallyCheck { get; set; }
        public bool LoadOnStartup { get; set; }
    }
}
