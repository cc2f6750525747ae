/*
 * Returns a random first name for a generated player. It picks one entry from a fixed list of
 * two-word names and keeps only the part before the first space.
 */
using UnityEngine;
public class NameGenerator
{
	private static string[] names = new string[]
	{
		"Quintin Emalee",
		"Ann Justina",
		"Abby Dortha",
		"Brock Den",
		"Darrin Fenton",
		"Margie Allan",
		"Lucian Huey",
		"Digby Gertie",
		"Corbin Ben",
		"Nikkole Gwenevere",
		"Tammy Bethney",
		"Aggie Jimmy",
		"Chrissy Zavia",
		"Isadora Sibyl",
		"Alfreda Eleanor",
		"Ryley Ulric",
		"Rhetta Mason",
		"Irving Melanie",
		"Levi Dunlap",
		"Jehu Badders",
		"Oceanus Cooper",
		"John Pedan",
		"Josiah McCurdy",
		"Prosperity Criswel",
		"Ansel Perkins",
		"Eleazer Quigly",
		"Abraham Brannon",
		"Eliakim Parker",
		"Cyrus Atkins",
		"Zadok Purdy",
		"Sampson Irwin",
		"Adonijah Templeton",
		"Eliphalet Bean",
		"Philo Brown",
		"Barnabas Emmitt",
		"Clement Semple",
		"Zebulon Martin",
		"Resolved Kirk",
		"Cyrus Atkins",
		"Zadok Purdy",
		"Sampson Irwin",
		"Adonijah Templeton",
		"Eliphalet Bean",
		"Philo Brown",
		"Barnabas Emmitt",
		"Clement Semple",
		"Zebulon Martin",
		"Resolved Kirk",
		"Benajah Badders",
		"Resolved Stevenson",
		"Experience Jarret",
		"Boaz Poole",
		"Cyrus Bennett",
		"Obadiah Obrian",
		"Adonijah Stalsworth",
		"Sampson Clements",
		"John Means",
		"Philomon Nichols",
		"Seth Brady",
		"Hiram Hawkins",
		"Amos Morris",
		"Ansel McConnal",
		"Reason Sample",
		"Eleazer Caldwell",
		"Philo Barton",
		"Thaddeus Pymer",
		"Duncan Aigar",
		"Chauncey Hill",
		"Seth Brady",
		"Hiram Hawkins",
		"Amos Morris",
		"Ansel McConnal",
		"Reason Sample",
		"Eleazer Caldwell",
		"Philo Barton",
		"Thaddeus Pymer",
		"Duncan Aigar",
		"Chauncey Hill"
	};
	/// <summary>
	/// Every array slot is equally likely, so names listed more than once are drawn proportionally
	/// more often. Unity's integer Random.Range excludes the upper bound, which keeps the index
	/// inside the array. Splitting on a space returns the whole entry when it has no space.
	/// </summary>
	public static string GetName()
	{
		return NameGenerator.names[UnityEngine.Random.Range(0, NameGenerator.names.Length)].Split(new char[]
		{
			' '
		})[0];
	}
}
