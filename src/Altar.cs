/*
 * Runs a rotation puzzle. When the caveman enters the trigger, the altar lights up, disables the
 * caveman's control and starts a coroutine that handles input once per frame until the puzzle is
 * solved. Directional input moves a selector over the pieces and Jump rotates the selected one.
 * Once every piece's rotationFactor is 0 the light goes off, the caveman is re-enabled and
 * receives soulAnimalReward as its spirit animal. Pieces are scrambled in Awake.
 */
using System.Collections;
using UnityEngine;
public class Altar : MonoBehaviour {
    /// <summary>
    /// Minimum seconds between selector moves while a direction is held.
    /// </summary>
    float _selectorWaitTime = 0.2f;
    PuzzlePiece[] _puzzle;
    public Actor soulAnimalReward;
    CaveManActor _caveman;
    int _selectedPieceIndex;
    bool _isPuzzleSolved;
    Transform _pieceSelector;
    float _selectorRemainingWaitTime;
    void Awake ()
    {
        _pieceSelector = transform.Find ("PieceSelector");
        _puzzle = transform.GetComponentsInChildren<PuzzlePiece> ();
        transform.GetChild (0).GetComponent<Light> ().enabled = false;
        foreach (PuzzlePiece piece in _puzzle)
        {
            piece.Scramble ();
        }
    }
    void RevealPuzzle ()
    {
        _selectedPieceIndex = 0;
        StartCoroutine (LetPlayerSolve ());
    }
    IEnumerator LetPlayerSolve ()
    {
        while (!_isPuzzleSolved)
        {
            HandleInput ();
            yield return null;
        }
        //Turning the light off, unfreezing the leader's controls
        transform.GetChild (0).GetComponent<Light> ().enabled = false;
        GetComponent<Animator> ().SetBool ("InUse", false);
        _caveman.GetComponent<Animator> ().SetBool ("Summon", false);
        _caveman.enabled = true;
        // Giving the reward here is what lets the caveman's hold-down summon instantiate an
        // animal.
        _caveman.spiritAnimal = soulAnimalReward;
    }
    void ChangeIndex (int input)
    {
        // Out-of-range results wrap by one array length, e.g. with 9 pieces, 8 + 1 = 9 becomes 0
        // and 1 - 3 = -2 becomes 7; an input of 0 leaves the index unchanged.
        int n = _selectedPieceIndex + input;
        if (n <= _puzzle.Length - 1 && n >= 0)
        {
            _selectedPieceIndex = n;
        }
        else
        {
            //Yay for dirty checks
            if (input > 0)
            {
                _selectedPieceIndex = n - _puzzle.Length;
            }
            if (input < 0)
            {
                _selectedPieceIndex = _puzzle.Length + n;
            }
        }
    }
    void HandleInput ()
    {
        _selectorRemainingWaitTime -= Time.deltaTime;
        if (_selectorRemainingWaitTime <= 0)
        {
            Vector2 input = new Vector2 (Input.GetAxisRaw ("Horizontal"), Input.GetAxisRaw ("Vertical"));
            ChangeIndex ((int) input.x);
            // Vertical input steps three places at a time, with up (+1) decreasing the index.
            ChangeIndex ((int) input.y * -3);
            // The selector sits 1.5 units along -z from the selected piece and is repositioned on
            // every tick, even when there is no input.
            _pieceSelector.position = _puzzle[_selectedPieceIndex].transform.position + Vector3.back * 1.5f;
            _selectorRemainingWaitTime = _selectorWaitTime;
        }
        if (Input.GetButtonDown ("Jump"))
        {
            _puzzle[_selectedPieceIndex].Rotate ();
            //Early check just so we don't have to go through the entire puzzle
            if (_puzzle[_selectedPieceIndex].rotationFactor == 0)
            {
                _isPuzzleSolved = CheckPuzzleStatus ();
            }
        }
    }
    public bool CheckPuzzleStatus ()
    {
        foreach (PuzzlePiece piece in _puzzle)
        {
            if (piece.rotationFactor != 0)
            {
                return false;
            }
        }
        return true;
    }
    void OnTriggerEnter2D (Collider2D other)
    {
        if (other.CompareTag ("Caveman"))
        {
            transform.GetChild (0).GetComponent<Light> ().enabled = true;
            GetComponent<Animator> ().SetBool ("InUse", true);
            _caveman = other.GetComponent<CaveManActor> ();
            _caveman.enabled = false;
            _caveman.GetComponent<Animator> ().SetBool ("Walking", false);
            _caveman.GetComponent<Animator> ().SetBool ("Summon", true);
            RevealPuzzle ();
        }
    }
}
