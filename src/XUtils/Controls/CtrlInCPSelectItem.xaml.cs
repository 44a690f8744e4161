/*
 * Modal page that lists the choices of the static dataInOut and closes itself once a selection is
 * made.
 */
using System;
using System.Runtime.CompilerServices;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;
using XUtils.Attributes;

namespace XUtils.Controls
{
    public partial class CtrlInCPSelectItem : ContentPage
    {
        /// <summary>
        /// Must be assigned before the page is built, since the constructor reads it.
        /// </summary>
        public static DataInOutUni01 dataInOut;

        private DataInOutUni01.DelegateOnChanged onChangedOld;

        public CtrlInCPSelectItem()
        {
            InitializeComponent();
            vcluItems.dataInOut = dataInOut;
            onChangedOld = dataInOut.OnChanged;
            vcluItems.dataInOut.OnChanged = async (data) =>
            {
                // The caller's handler is put back before it runs, so this wrapper fires only
                // once.
                dataInOut.OnChanged = onChangedOld;
                if (dataInOut.OnChanged != null)
                {
                    dataInOut.OnChanged(data);
                }

                await Navigation.PopModalAsync();
            };
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            vcluItems.Init();
        }
    }
}
