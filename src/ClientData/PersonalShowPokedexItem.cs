/*
 * Pairs a pokedex type with its completion text, defaulting to Max and "0%".
 */
using JallaRa;

namespace ClientData
{
	    public class PersonalShowPokedexItem
	    {
	    	public ePokedexType pokedexType = ePokedexType.Max;
	    	public string schedule = "0%";
	    }
}
