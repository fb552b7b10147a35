using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

/// <summary> Liste auxiliaire qui gère un tableau de niveaux et lit les données du fichier correspondant </summary>
public class LevelFile : IEnumerable
{
	/// <summary> Le chemin du fichier texte à lire, où les niveaux sont stockés </summary>
	public const string EXTENSION = ".bytes";
	/// <summary>
	/// Filled through OrderedAdd, which keeps levels sorted by Position.x.
	/// </summary>
	protected List<LevelObject> levels;

	/// <summary> Constructeur </summary>
	public LevelFile()
	{
		levels = new List<LevelObject>();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return levels.GetEnumerator();
	}

	public LevelObject this[int index]
	{
		get
		{
			// An index past the end returns a fresh LevelObject instead of throwing.
			if(index < levels.Count)
				return levels[index];
			else
				return new LevelObject();
		}
	}

	/// <summary> Nombre d'éléments dans la liste </summary>
	public int Count
	{
		get { return levels.Count; }
	}

	#region Méthodes de gestion de la liste

	/// <summary> Ajoute un niveau à la liste d'objets lus </summary>
	public void Add(LevelObject obj)
	{
		levels.Add(obj);
	}

	public void OrderedAdd(LevelObject obj)
	{
		if (levels.Count > 0)
		{
			for (int i = 0; i < levels.Count; i++)
			{
				// The strict comparison places equal x after existing entries, keeping file order.
				if (obj.Position.x < levels[i].Position.x)
				{
					levels.Insert(i, obj);
					return;
				}
			}
			levels.Add(obj);
		}
		else
		{
			levels.Add(obj);
		}
	}
	#endregion

	#region Méthodes de manipulation de fichiers

	/// <summary> Analyse le contenu du fichier </summary>
	public void Parse(string content)
	{
		// On analyse les données
		string[] data = content.Split("\n".ToCharArray());
		// The list is not cleared, so repeated calls accumulate. The first line is a header and is
		// skipped.
		for(int d = 1 ; d < data.Length ; d++)
		{
			if(data[d].Trim().Length == 0) continue;
			string[] str = data[d].Split(";".ToCharArray());
			this.OrderedAdd(new LevelObject()
			{
				Id = int.Parse(str[0]),
				Name = str[1],
				Position = new Vector2(float.Parse(str[2], CultureInfo.InvariantCulture), float.Parse(str[3], CultureInfo.InvariantCulture)),
			});
		}
	}
	#endregion


}
