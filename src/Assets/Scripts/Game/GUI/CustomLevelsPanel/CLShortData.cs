/*
 * Groups one author's id and nick with the numbers of their stored levels.
 */
using System.Collections.Generic;

public class CLShortData
{
    public string authorID;
    public string authorNick;
    public List<int> levels = new List<int>();
}
