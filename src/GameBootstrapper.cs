/*
 * Sets up a two-player match. It assigns an input device to each player, links score changes to
 * the contention UI and runs a 120-second countdown. The GameResult carried by the scene request
 * tells the first match from the second. With no Match1Result, The Enterprise gets gamepad one and
 * Daddy Nature the second device; in the second match the devices are swapped. When time runs out,
 * the match result is recorded and the score scene is requested with the same GameResult.
 */
using System.Collections;
using UnityEngine;
using XInputDotNetPure;

public class GameBootstrapper : SingletonMonoBehaviour<GameBootstrapper>
{
    [SerializeField]
    private GamePlayer _theEnterprisePlayer;
    [SerializeField]
    private GamePlayer _daddyNaturePlayer;

    [SerializeField]
    private ContentionUIView _contentionUIView;

    public GamePlayer TheEnterprise => _theEnterprisePlayer;
    public GamePlayer DaddyNature => _daddyNaturePlayer;

    public float TimeLeft { get; private set; }

    private GameResult _gameResult;

    protected override void Awake()
    {
        base.Awake();

        TimeLeft = 120f;

        _gameResult = (SceneLoader.CurrentSceneRequest is GameSceneLoadRequest gameSceneLoadRequest) ? gameSceneLoadRequest.GameResult : new GameResult();

        IInputDevice gamePadDevice = new GamePadInputDevice(PlayerIndex.One);

        IInputDevice gamePadDeviceTwo = new GamePadInputDevice(PlayerIndex.Two);
        IInputDevice keyboardDevice = new KBMInputDevice();

        // The second device is gamepad two if it is connected at Awake, otherwise keyboard and
        // mouse.
        IInputDevice second = gamePadDeviceTwo.Connected ? gamePadDeviceTwo : keyboardDevice;

        // The bool argument is true exactly for the player holding gamepad one.
        _theEnterprisePlayer.Initialize(_gameResult.Match1Result == null ? gamePadDevice : second, _gameResult.Match1Result == null);
        _daddyNaturePlayer.Initialize(_gameResult.Match1Result == null ? second : gamePadDevice, _gameResult.Match1Result != null);

        _theEnterprisePlayer.ScoreChanged += OnScoreChanged;
        _daddyNaturePlayer.ScoreChanged += OnScoreChanged;

        _contentionUIView.Initialize(_gameResult.Match1Result == null);

        // Shows the starting scores before any ScoreChanged event fires.
        OnScoreChanged();

        StartCoroutine(TimerRoutine());
    }

    private void OnScoreChanged()
    {
        _contentionUIView.UpdateContentionLevel(_theEnterprisePlayer.Score, _daddyNaturePlayer.Score);
    }

    private IEnumerator TimerRoutine()
    {
        while (TimeLeft > 0f)
        {
            // Uses scaled time, and the last frame can take TimeLeft below zero before the loop
            // ends.
            TimeLeft -= Time.deltaTime;

            yield return null;
        }

        // Both branches pass the gamepad-one player's score first: Enterprise in match one, Daddy
        // Nature in match two.
        if (_gameResult.Match1Result == null) _gameResult.Match1Result = new MatchResult(true, _theEnterprisePlayer.Score, _daddyNaturePlayer.Score);
        else _gameResult.Match2Result = new MatchResult(false, _daddyNaturePlayer.Score, _theEnterprisePlayer.Score);

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        SceneLoader.RequestSceneChange(new ScoreSceneLoadRequest(_gameResult));
    }
}
