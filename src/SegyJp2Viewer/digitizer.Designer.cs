namespace SegyJp2Viewer
{
    partial class digitizer
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox textBox_horizon_description;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_horizon_name_old;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox listBox_horizons;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton radioButton_break;
        private System.Windows.Forms.RadioButton radioButton_add;
        private System.Windows.Forms.RadioButton radioButton_apick;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button_open_horizon;
        private System.Windows.Forms.Button button_delete_horizon;
        private System.Windows.Forms.Button button_add_horizon;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton radioButton_move;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button button_save_horizon;
        private System.Windows.Forms.RadioButton radioButton_del;
        private System.Windows.Forms.Button button_colour;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton radioButton_insert;
        private System.Windows.Forms.Button button_break;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBox_mapper;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label label_modified;
        private System.Windows.Forms.Label label_created;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox textBox_horizon_name;
    }
}
