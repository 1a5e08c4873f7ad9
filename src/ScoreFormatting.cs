/*
 * Groups digits in threes from the right with spaces: 1234567 becomes 1 234 567.
 */
using System.Text;

public class ScoreFormatting {

	public static string Formatting(int value)
	{
		var builder = new StringBuilder(value.ToString());
		
		for(int i=builder.Length-3; i>0; i-=3){
			builder.Insert(i, " ");
		}
		return builder.ToString();
	}
}
