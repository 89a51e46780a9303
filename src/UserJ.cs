/*
 * Holds a player's profile in public fields that Unity can serialize.
 */
using UnityEngine;
[System.Serializable]
public class UserJ
{
    public int serie; 
    public string name = "Aluno Exemplo";
    public string mat = "";
    public int points; 
    public int xp; 
    public int lvl;
    public string scl = "Escola Exemplo";
    public string mail = "aluno@escola.example";
    public string leg = "";
    /// <summary>
    /// Outfit parts are stored as strings, each starting as "0".
    /// </summary>
    public string torso = "0";
    public string body = "0";
    public string head = "0";
    public string shoes = "0";
    public string face = "0";
}
