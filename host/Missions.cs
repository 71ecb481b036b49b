namespace Host
{
    public static partial class Missions
    {
        public static void Mission1() { }
        public static void Mission2() { }
    }
}
