/// <summary>
/// Gives each of six medals a distinct integer from 0 to 5, so nrOfMedals can size an array indexed
/// by these values.
/// </summary>
public class Medals
{
    public const int Score_50 = 0;
    public const int Score_100 = 1;
    public const int Score_200 = 2;
    public const int Clear = 3;
    public const int Remove_7 = 4;
    public const int Remove_x7 = 5;
    public const int nrOfMedals = 6;
}
