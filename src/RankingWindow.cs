/*
 * Shows a scoreboard of players and team totals for the current game mode. OnOpen calls
 * UpdateRankings, which copies the world's players into a list, sums per-team stats and sorts both
 * lists. DrawWindow then draws those lists each frame, so the table is a snapshot from the last
 * open and does not change while the window stays open.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class RankingWindow : BaseWindow
{
    public static string RankingWindowName = "GUIWindowPlayerRanking";
    private GameManager gm;
    private Font gameFont;
    private List<EntityPlayer> rankings = new List<EntityPlayer>();
    /// <summary>
    /// Each team row is [team index, zombie kills, player kills, score, deaths].
    /// </summary>
    private List<int[]> rankingsTeam = new List<int[]>();
    private GUIStyle guiStyle = new GUIStyle();

    public RankingWindow(GameManager _gm) : base(505, 300, true)
    {
        this.gm = _gm;
        this.gameFont = (Font)Resources.Load("Fonts/font",typeof(Font));
        this.guiStyle.font = this.gameFont;
    }

    public override void DrawWindow(bool _inputActive)
    {
        base.DrawWindow(_inputActive);

        // c is the x position of the current column and i is the y position of the current row;
        // both advance as labels are drawn.
        int c = 0;
        int i = 10;
        int rowWidth = 100;
        int rowHeight = 28;

        guiStyle.fontSize = 10;
        guiStyle.normal.textColor = Color.white;
        guiStyle.fontStyle = FontStyle.Bold;

        GUI.Label(new Rect(20, i, 300, rowHeight), "Game type: " + gm.GetGameMode(), guiStyle);


        i += 30;
        guiStyle.fontStyle = FontStyle.Bold;

        c += 40;
        GUI.Label(new Rect(c, i, rowWidth, rowHeight), "Player", guiStyle);

        c += 220;
        GUI.Label(new Rect(c - 18, i, rowWidth, rowHeight), "Zombies", guiStyle);

        c += 60;
        GUI.Label(new Rect(c - 12, i, rowWidth, rowHeight), "Player", guiStyle);

        c += 60;
        GUI.Label(new Rect(c - 10, i, rowWidth, rowHeight), "Score", guiStyle);

        c += 60;
        GUI.Label(new Rect(c - 8, i, rowWidth, rowHeight), "Died", guiStyle);

        c += 60;
        // The Tickets column exists only in CaptureTheBlock, and the per-row ticket cells below
        // use the same check.
        if (gm.GetGameMode() == EnumGameMode.CaptureTheBlock)
            GUI.Label(new Rect(c - 10, i, rowWidth, rowHeight), "Tickets", guiStyle);

        i += rowHeight - 5;
        guiStyle.fontSize = 16;

        rowHeight = 18;
        int num = 0;
        foreach (var ep in rankings)
        {
            guiStyle.fontSize = 10;
            guiStyle.fontStyle = FontStyle.Bold;
            guiStyle.normal.textColor = Color.white;
            c = 20;
            GUI.Label(new Rect( c, i, 15, 22 ), "" + (num+1) + ".", guiStyle);
            
            guiStyle.fontStyle = FontStyle.Normal;
            guiStyle.normal.textColor = ep.GetTeamColor();
            c += 20;
            GUI.Label(new Rect(c, i, 220, 22), ep.EntityName, guiStyle);
            c += 220;

            // Player row columns land at x = 220, 276, 361, 416 and 476 (20 + 20 + 220 - 40, then
            // +56, +85, +55, +60), lining up with the header labels at 242, 308, 370, 432 and 490.
            c -= 40;
            GUI.Label(new Rect(c + GamePaths.GetDigitOffset(ep.KilledZombies, 10f), i, 60, 22), "" + ep.KilledZombies, guiStyle);
            c += 56;
            GUI.Label(new Rect(c + GamePaths.GetDigitOffset(ep.KilledPlayers, 10f), i, 60, 22), "" + ep.KilledPlayers, guiStyle);
            c += 85;
            GUI.Label(new Rect(c + GamePaths.GetDigitOffset(ep.Score, 6f), i, 60, 22), "" + ep.Score, guiStyle);
            c += 55;
            GUI.Label(new Rect(c + GamePaths.GetDigitOffset(ep.Died, 6f), i, 60, 22), "" + ep.Died, guiStyle);
            c += 60;
            if (gm.GetGameMode() == EnumGameMode.CaptureTheBlock)
                GUI.Label(new Rect(c, i, 40, 22), "" + gm.ss.teamTickets[ep.TeamNumber], guiStyle);
            num++;
            i += rowHeight;
        }
        i += rowHeight;

        rowHeight = 28;
        guiStyle.fontSize = 10;
        guiStyle.normal.textColor = Color.white;
        guiStyle.fontStyle = FontStyle.Bold;

        GUI.Label(new Rect(40, i, rowWidth, rowHeight), "Teams", guiStyle);

        i += rowHeight - 5;


        num = 0;
        foreach (var team in rankingsTeam)
        {
            guiStyle.fontSize = 10;
            guiStyle.fontStyle = FontStyle.Bold;
            guiStyle.normal.textColor = Color.white;
            c = 20;
            // Drawn 6 pixels lower than the team name because the name uses font size 16 while the
            // rank number uses 10.
            GUI.Label(new Rect(c, i+6, 15, 22), "" + (num + 1) + ".", guiStyle);

            guiStyle.fontSize = 16;
            guiStyle.fontStyle = FontStyle.Normal;
            // team[0] indexes the team colour and name arrays, so it must stay within
            // Constants.cNumberOfTeams + 1 entries.
            guiStyle.normal.textColor = Constants.cTeamColors[team[0]];
            c += 20;
            GUI.Label(new Rect(c, i, 220, 22), Constants.cTeamName[team[0]], guiStyle);
            c += 220;

            c -= 40;
            GUI.Label(new Rect(c + GamePaths.GetDigitOffset(team[1], 10f), i, 60, 22), "" + team[1], guiStyle);
            c += 56;
            GUI.Label(new Rect(c + GamePaths.GetDigitOffset(team[2], 10f), i, 60, 22), "" + team[2], guiStyle);
            // Team rows use steps of 65 and 50 here, unlike the 85 and 55 in player rows, so team
            // columns sit at 220, 276, 341, 391 and 451.
            c += 65;
            GUI.Label(new Rect(c + GamePaths.GetDigitOffset(team[3], 10f), i, 60, 22), "" + team[3], guiStyle);
            c += 50;
            GUI.Label(new Rect(c + GamePaths.GetDigitOffset(team[4], 10f), i, 60, 22), "" + team[4], guiStyle);
            c += 60;
            if (gm.GetGameMode() == EnumGameMode.CaptureTheBlock)
                GUI.Label(new Rect(c, i, 40, 22), "" + gm.ss.teamTickets[team[0]], guiStyle);
            num++;
            i += rowHeight;
        }


    }

    private void UpdateRankings()
    {
        rankingsTeam.Clear();
        // Builds one row per team number from 0 to cNumberOfTeams, so before sorting a row's list
        // index equals its team number. The totals loop relies on this, and it must run before the
        // sort. Teams with no players keep all-zero totals and are still listed.
        for (int i=0; i<Constants.cNumberOfTeams+1; i++)
        {
            int[] rt = new int[5];
            rt[0] = i;
            rankingsTeam.Add(rt);
        }

        rankings.Clear();
        foreach (KeyValuePair<int, EntityPlayer> item in gm.World.Players)
        {
            rankings.Add(item.Value);
            rankingsTeam[item.Value.TeamNumber][1] += item.Value.KilledZombies;
            rankingsTeam[item.Value.TeamNumber][2] += item.Value.KilledPlayers;
            rankingsTeam[item.Value.TeamNumber][3] += item.Value.Score;
            rankingsTeam[item.Value.TeamNumber][4] += item.Value.Died;
        }

        // Sorts players in descending order, first by the mode's main stat (team tickets, player
        // kills or zombie kills), then by score, then by zombie kills. Example in ZombieHunt: A
        // with 5 zombies and score 10, B with 5 zombies and score 20; the zombie counts tie, so B
        // ranks first on score.
        rankings.Sort(delegate(EntityPlayer p1, EntityPlayer p2)
        {
            int i = 0;
            if (i == 0 && gm.GetGameMode() == EnumGameMode.CaptureTheBlock)
                i = Math.Sign(gm.ss.teamTickets[p2.TeamNumber] - gm.ss.teamTickets[p1.TeamNumber]);
            if (i == 0 && gm.GetGameMode() == EnumGameMode.KillCountTeams)
                i = Math.Sign(p2.KilledPlayers - p1.KilledPlayers);
            if (i == 0 && gm.GetGameMode() == EnumGameMode.ZombieHunt)
                i = Math.Sign(p2.KilledZombies - p1.KilledZombies);
            if (i == 0) i = Math.Sign(p2.Score - p1.Score);
            if (i == 0) i = Math.Sign(p2.KilledZombies - p1.KilledZombies);
            return i;
        });

        // Sorts team rows with the same key order as players, using the summed columns in place of
        // player stats.
        rankingsTeam.Sort(delegate(int[] t1, int[] t2)
        {
            int i = 0;
            if (i == 0 && gm.GetGameMode() == EnumGameMode.CaptureTheBlock)
                i = Math.Sign(gm.ss.teamTickets[t2[0]] - gm.ss.teamTickets[t1[0]]);
            if (i == 0 && gm.GetGameMode() == EnumGameMode.KillCountTeams)
                i = Math.Sign(t2[2] - t1[2]);
            if (i == 0 && gm.GetGameMode() == EnumGameMode.ZombieHunt)
                i = Math.Sign(t2[1] - t1[1]);
            if (i == 0) i = Math.Sign(t2[3] - t1[3]);
            if (i == 0) i = Math.Sign(t2[1] - t1[1]);
            return i;
        });
    }

    public override void OnOpen()
    {
        this.UpdateRankings();
    }
}
