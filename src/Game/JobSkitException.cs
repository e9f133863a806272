using Prirerex;

namespace Game
{
	//---------------------------------------------
	public class JobSkitException : System.Exception
	{
	    //---------------------------------------------
		public JobSkitException(string message) : base(message)
		{
		}
	}
}
