/*
 * Boolean-state condition that can validate itself and be written to and parsed from a string.
 */
namespace xyz
{
	public interface ICondition : PoInterpreter.StatementParser.IBooleanState
	{
		bool IsValid();
		string ToParsebleString();
		bool TryParse(string input);
	}
}
