/*
 * Holds one match participant's identity, car choice and running figures. exp, score and
 * totalScore are kept in backing fields as negated, offset values that their properties convert
 * back on each read and write.
 */
using UnityEngine;

public class PlayerInfo {
    public bool isAI;
    public int id;
    public string name;
    public string country;
    public int stars;
    public int kill;
    int _exp;
    public int exp 
    { 
        // Round trip: setting 10 stores -10 - 36 = -46, and reading gives (-46 + 36) * -1 = 10.
        get { return (_exp + 36) * -1; } 
        set { _exp = (value * -1) - 36; } 
    }
    int _score;
    public int score 
    {
        get { return (_score + 18) * -1; } 
        set { _score = (value * -1) - 18; }
    }
    public int damage;

    int _totalScore;
    public int totalScore 
    { 
        get { return (_totalScore + 9) * -1; } 
        set { _totalScore = (value * -1) - 9; } 
    }

    public PlayerCharacter playerCharacter;

    public int usingPlaneIndex;
    public bool isInstantiate;

    public AIFeature aiFeature;

    public PlayerInfo(
        bool _isAI,
        int _id, 
        string _name, 
		string _country,
        int _stars,
        int _exp,
        int _score,
        PlayerCharacter _playerCharacter,
        int _usingPlaneIndex,
        bool _isInstantiate,
        AIFeature _aiFeature
    ) {

        isAI = _isAI;
        id = _id;
        name = _name;
		country = _country;
        stars = _stars;
        kill = 0;
        // The parameters _exp and _score hide the backing fields, so these lines go through the
        // property setters. totalScore then starts equal to the score just set.
        exp = _exp;
        score = _score;
        totalScore = score;
        damage = 0;
        playerCharacter = _playerCharacter;
        usingPlaneIndex = _usingPlaneIndex;
        isInstantiate = _isInstantiate;
        aiFeature = _aiFeature;
    }
}
