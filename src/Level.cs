/// <summary>
/// Scene numbers for the intro and the two missions, counted from 1, not 0.
/// </summary>
public enum Level
{
	SceneIntro = 1,
	Mission_1 = 2,
	Mission_2 = 3
}
