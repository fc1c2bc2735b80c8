namespace Snooker_Manager_POS.Forms;

partial class AdvancedGameEndForm
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedGameEndForm));
        tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        btnNextMatch = new System.Windows.Forms.Button();
        btnEndSession = new System.Windows.Forms.Button();
        lblCanteenTotal = new System.Windows.Forms.Label();
        tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
        lblP1Result = new System.Windows.Forms.Label();
        lblP1NewBalance = new System.Windows.Forms.Label();
        lblP2Result = new System.Windows.Forms.Label();
        lblP2NewBalance = new System.Windows.Forms.Label();
        tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
        lblP1Name = new System.Windows.Forms.Label();
        lblP1PreviousBalance = new System.Windows.Forms.Label();
        lblP2Name = new System.Windows.Forms.Label();
        lblP2PreviousBalance = new System.Windows.Forms.Label();
        rbPlayer1Winner = new System.Windows.Forms.RadioButton();
        rbPlayer2Winner = new System.Windows.Forms.RadioButton();
        lblGameSummary = new System.Windows.Forms.Label();
        toolTip1 = new System.Windows.Forms.ToolTip(components);
        tableLayoutPanel1.SuspendLayout();
        tableLayoutPanel3.SuspendLayout();
        tableLayoutPanel2.SuspendLayout();
        SuspendLayout();
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 4;
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.5F));
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 44.5F));
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 44.5F));
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.5F));
        tableLayoutPanel1.Controls.Add(btnNextMatch, 1, 7);
        tableLayoutPanel1.Controls.Add(btnEndSession, 2, 7);
        tableLayoutPanel1.Controls.Add(lblCanteenTotal, 1, 6);
        tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 1, 4);
        tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 1, 3);
        tableLayoutPanel1.Controls.Add(rbPlayer1Winner, 1, 2);
        tableLayoutPanel1.Controls.Add(rbPlayer2Winner, 2, 2);
        tableLayoutPanel1.Controls.Add(lblGameSummary, 1, 1);
        tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 9;
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel1.Size = new System.Drawing.Size(800, 450);
        tableLayoutPanel1.TabIndex = 0;
        // 
        // btnNextMatch
        // 
        btnNextMatch.Anchor = System.Windows.Forms.AnchorStyles.Right;
        btnNextMatch.Enabled = false;
        btnNextMatch.Location = new System.Drawing.Point(322, 393);
        btnNextMatch.Name = "btnNextMatch";
        btnNextMatch.Size = new System.Drawing.Size(75, 23);
        btnNextMatch.TabIndex = 3;
        btnNextMatch.Text = "Next Match";
        btnNextMatch.UseVisualStyleBackColor = true;
        // 
        // btnEndSession
        // 
        btnEndSession.Anchor = System.Windows.Forms.AnchorStyles.Left;
        btnEndSession.AutoSize = true;
        btnEndSession.Enabled = false;
        btnEndSession.Location = new System.Drawing.Point(403, 392);
        btnEndSession.Name = "btnEndSession";
        btnEndSession.Size = new System.Drawing.Size(79, 25);
        btnEndSession.TabIndex = 3;
        btnEndSession.Text = "End Session";
        btnEndSession.UseVisualStyleBackColor = true;
        // 
        // lblCanteenTotal
        // 
        lblCanteenTotal.Anchor = System.Windows.Forms.AnchorStyles.None;
        lblCanteenTotal.AutoSize = true;
        tableLayoutPanel1.SetColumnSpan(lblCanteenTotal, 2);
        lblCanteenTotal.Location = new System.Drawing.Point(360, 337);
        lblCanteenTotal.Name = "lblCanteenTotal";
        lblCanteenTotal.Size = new System.Drawing.Size(79, 15);
        lblCanteenTotal.TabIndex = 0;
        lblCanteenTotal.Text = "Canteen Total";
        lblCanteenTotal.Visible = false;
        // 
        // tableLayoutPanel3
        // 
        tableLayoutPanel3.ColumnCount = 4;
        tableLayoutPanel1.SetColumnSpan(tableLayoutPanel3, 2);
        tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
        tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
        tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
        tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
        tableLayoutPanel3.Controls.Add(lblP1Result, 0, 0);
        tableLayoutPanel3.Controls.Add(lblP1NewBalance, 1, 0);
        tableLayoutPanel3.Controls.Add(lblP2Result, 2, 0);
        tableLayoutPanel3.Controls.Add(lblP2NewBalance, 3, 0);
        tableLayoutPanel3.Location = new System.Drawing.Point(47, 198);
        tableLayoutPanel3.Name = "tableLayoutPanel3";
        tableLayoutPanel3.RowCount = 1;
        tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel3.Size = new System.Drawing.Size(706, 54);
        tableLayoutPanel3.TabIndex = 1;
        // 
        // lblP1Result
        // 
        lblP1Result.Anchor = System.Windows.Forms.AnchorStyles.None;
        lblP1Result.AutoSize = true;
        lblP1Result.Location = new System.Drawing.Point(64, 19);
        lblP1Result.Name = "lblP1Result";
        lblP1Result.Size = new System.Drawing.Size(48, 15);
        lblP1Result.TabIndex = 0;
        lblP1Result.Text = "Player 1";
        // 
        // lblP1NewBalance
        // 
        lblP1NewBalance.Anchor = System.Windows.Forms.AnchorStyles.None;
        lblP1NewBalance.AutoSize = true;
        lblP1NewBalance.Location = new System.Drawing.Point(240, 19);
        lblP1NewBalance.Name = "lblP1NewBalance";
        lblP1NewBalance.Size = new System.Drawing.Size(48, 15);
        lblP1NewBalance.TabIndex = 0;
        lblP1NewBalance.Text = "Player 1";
        // 
        // lblP2Result
        // 
        lblP2Result.Anchor = System.Windows.Forms.AnchorStyles.None;
        lblP2Result.AutoSize = true;
        lblP2Result.Location = new System.Drawing.Point(416, 19);
        lblP2Result.Name = "lblP2Result";
        lblP2Result.Size = new System.Drawing.Size(48, 15);
        lblP2Result.TabIndex = 0;
        lblP2Result.Text = "Player 1";
        // 
        // lblP2NewBalance
        // 
        lblP2NewBalance.Anchor = System.Windows.Forms.AnchorStyles.None;
        lblP2NewBalance.AutoSize = true;
        lblP2NewBalance.Location = new System.Drawing.Point(593, 19);
        lblP2NewBalance.Name = "lblP2NewBalance";
        lblP2NewBalance.Size = new System.Drawing.Size(48, 15);
        lblP2NewBalance.TabIndex = 0;
        lblP2NewBalance.Text = "Player 1";
        // 
        // tableLayoutPanel2
        // 
        tableLayoutPanel2.ColumnCount = 4;
        tableLayoutPanel1.SetColumnSpan(tableLayoutPanel2, 2);
        tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
        tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
        tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
        tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
        tableLayoutPanel2.Controls.Add(lblP1Name, 0, 0);
        tableLayoutPanel2.Controls.Add(lblP1PreviousBalance, 1, 0);
        tableLayoutPanel2.Controls.Add(lblP2Name, 2, 0);
        tableLayoutPanel2.Controls.Add(lblP2PreviousBalance, 3, 0);
        tableLayoutPanel2.Location = new System.Drawing.Point(47, 138);
        tableLayoutPanel2.Name = "tableLayoutPanel2";
        tableLayoutPanel2.RowCount = 1;
        tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel2.Size = new System.Drawing.Size(706, 54);
        tableLayoutPanel2.TabIndex = 1;
        // 
        // lblP1Name
        // 
        lblP1Name.Anchor = System.Windows.Forms.AnchorStyles.None;
        lblP1Name.AutoSize = true;
        lblP1Name.Location = new System.Drawing.Point(64, 19);
        lblP1Name.Name = "lblP1Name";
        lblP1Name.Size = new System.Drawing.Size(48, 15);
        lblP1Name.TabIndex = 0;
        lblP1Name.Tag = "SubHeader";
        lblP1Name.Text = "Player 1";
        // 
        // lblP1PreviousBalance
        // 
        lblP1PreviousBalance.Anchor = System.Windows.Forms.AnchorStyles.None;
        lblP1PreviousBalance.AutoSize = true;
        lblP1PreviousBalance.Location = new System.Drawing.Point(231, 19);
        lblP1PreviousBalance.Name = "lblP1PreviousBalance";
        lblP1PreviousBalance.Size = new System.Drawing.Size(65, 15);
        lblP1PreviousBalance.TabIndex = 0;
        lblP1PreviousBalance.Text = "SubHeader";
        // 
        // lblP2Name
        // 
        lblP2Name.Anchor = System.Windows.Forms.AnchorStyles.None;
        lblP2Name.AutoSize = true;
        lblP2Name.Location = new System.Drawing.Point(416, 19);
        lblP2Name.Name = "lblP2Name";
        lblP2Name.Size = new System.Drawing.Size(48, 15);
        lblP2Name.TabIndex = 0;
        lblP2Name.Tag = "SubHeader";
        lblP2Name.Text = "Player 1";
        // 
        // lblP2PreviousBalance
        // 
        lblP2PreviousBalance.Anchor = System.Windows.Forms.AnchorStyles.None;
        lblP2PreviousBalance.AutoSize = true;
        lblP2PreviousBalance.Location = new System.Drawing.Point(593, 19);
        lblP2PreviousBalance.Name = "lblP2PreviousBalance";
        lblP2PreviousBalance.Size = new System.Drawing.Size(48, 15);
        lblP2PreviousBalance.TabIndex = 0;
        lblP2PreviousBalance.Tag = "";
        lblP2PreviousBalance.Text = "Player 1";
        // 
        // rbPlayer1Winner
        // 
        rbPlayer1Winner.Anchor = System.Windows.Forms.AnchorStyles.None;
        rbPlayer1Winner.AutoSize = true;
        rbPlayer1Winner.Location = new System.Drawing.Point(189, 95);
        rbPlayer1Winner.Name = "rbPlayer1Winner";
        rbPlayer1Winner.Size = new System.Drawing.Size(66, 19);
        rbPlayer1Winner.TabIndex = 2;
        rbPlayer1Winner.TabStop = true;
        rbPlayer1Winner.Text = "Player 1";
        rbPlayer1Winner.UseVisualStyleBackColor = true;
        // 
        // rbPlayer2Winner
        // 
        rbPlayer2Winner.Anchor = System.Windows.Forms.AnchorStyles.None;
        rbPlayer2Winner.AutoSize = true;
        rbPlayer2Winner.Location = new System.Drawing.Point(545, 95);
        rbPlayer2Winner.Name = "rbPlayer2Winner";
        rbPlayer2Winner.Size = new System.Drawing.Size(66, 19);
        rbPlayer2Winner.TabIndex = 2;
        rbPlayer2Winner.TabStop = true;
        rbPlayer2Winner.Text = "Player 2";
        rbPlayer2Winner.UseVisualStyleBackColor = true;
        // 
        // lblGameSummary
        // 
        lblGameSummary.Anchor = System.Windows.Forms.AnchorStyles.None;
        lblGameSummary.AutoSize = true;
        tableLayoutPanel1.SetColumnSpan(lblGameSummary, 2);
        lblGameSummary.Location = new System.Drawing.Point(377, 37);
        lblGameSummary.Name = "lblGameSummary";
        lblGameSummary.Size = new System.Drawing.Size(45, 15);
        lblGameSummary.TabIndex = 0;
        lblGameSummary.Tag = "Header";
        lblGameSummary.Text = "Winner";
        // 
        // AdvancedGameEndForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(800, 450);
        Controls.Add(tableLayoutPanel1);
        Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        Name = "AdvancedGameEndForm";
        Text = "End or Continue Session";
        KeyDown += AdvancedGameEndForm_KeyDown;
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        tableLayoutPanel3.ResumeLayout(false);
        tableLayoutPanel3.PerformLayout();
        tableLayoutPanel2.ResumeLayout(false);
        tableLayoutPanel2.PerformLayout();
        ResumeLayout(false);
    }

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Label lblP1Name;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
    private System.Windows.Forms.Label lblP1Result;
    private System.Windows.Forms.Label lblP1NewBalance;
    private System.Windows.Forms.Label lblP2Result;
    private System.Windows.Forms.Label lblP2NewBalance;
    private System.Windows.Forms.Label lblP1PreviousBalance;
    private System.Windows.Forms.Label lblP2Name;
    private System.Windows.Forms.Label lblP2PreviousBalance;
    private System.Windows.Forms.RadioButton rbPlayer1Winner;
    private System.Windows.Forms.RadioButton rbPlayer2Winner;
    private System.Windows.Forms.Label lblGameSummary;
    private System.Windows.Forms.Label lblCanteenTotal;
    private System.Windows.Forms.Button btnNextMatch;
    private System.Windows.Forms.Button btnEndSession;
    private System.Windows.Forms.ToolTip toolTip1;
}
