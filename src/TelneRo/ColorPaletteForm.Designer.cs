namespace TelneRo
{
    partial class ColorPaletteForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonColorBackground = new System.Windows.Forms.Button();
            this.buttonColorButton = new System.Windows.Forms.Button();
            this.buttonValidation = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.buttonQuit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonColorBackground
            // 
            this.buttonColorBackground.Location = new System.Drawing.Point(12, 12);
            this.buttonColorBackground.Name = "buttonColorBackground";
            this.buttonColorBackground.Size = new System.Drawing.Size(254, 53);
            this.buttonColorBackground.TabIndex = 0;
            this.buttonColorBackground.Text = "Arrière Plan";
            this.buttonColorBackground.UseVisualStyleBackColor = true;
            this.buttonColorBackground.Click += new System.EventHandler(this.buttonColorBackground_Click);
            // 
            // buttonColorButton
            // 
            this.buttonColorButton.Location = new System.Drawing.Point(12, 95);
            this.buttonColorButton.Name = "buttonColorButton";
            this.buttonColorButton.Size = new System.Drawing.Size(254, 53);
            this.buttonColorButton.TabIndex = 1;
            this.buttonColorButton.Text = "Boutons";
            this.buttonColorButton.UseVisualStyleBackColor = true;
            this.buttonColorButton.Click += new System.EventHandler(this.buttonColorButton_Click);
            // 
            // buttonValidation
            // 
            this.buttonValidation.Location = new System.Drawing.Point(142, 179);
            this.buttonValidation.Name = "buttonValidation";
            this.buttonValidation.Size = new System.Drawing.Size(124, 53);
            this.buttonValidation.TabIndex = 2;
            this.buttonValidation.Text = "Enregistrer";
            this.buttonValidation.UseVisualStyleBackColor = true;
            this.buttonValidation.Click += new System.EventHandler(this.buttonValidation_Click);
            // 
            // buttonQuit
            // 
            this.buttonQuit.Location = new System.Drawing.Point(12, 179);
            this.buttonQuit.Name = "buttonQuit";
            this.buttonQuit.Size = new System.Drawing.Size(124, 53);
            this.buttonQuit.TabIndex = 3;
            this.buttonQuit.Text = "Abandonner";
            this.buttonQuit.UseVisualStyleBackColor = true;
            this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
            // 
            // ColorPaletteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(278, 244);
            this.ControlBox = false;
            this.Controls.Add(this.buttonQuit);
            this.Controls.Add(this.buttonValidation);
            this.Controls.Add(this.buttonColorButton);
            this.Controls.Add(this.buttonColorBackground);
            this.Name = "ColorPaletteForm";
            this.Text = "Color";
            this.ResumeLayout(false);

        }



        #endregion

        private System.Windows.Forms.Button buttonColorBackground;
        private System.Windows.Forms.Button buttonColorButton;
        private System.Windows.Forms.Button buttonValidation;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Button buttonQuit;
    }
}
