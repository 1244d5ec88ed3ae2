/*
 * Report options that add a Von–Bis range and a list of AnAbwesenheit elements to the base
 * options. The empty constructor does not create the list, so it starts null.
 */
using System;
using System.Collections.Generic;
using Evrolor.Zeiterfassung.Data;

namespace Evrolor.Common.Core.Zeiterfassung.Berichte
{
    public class BerichtOptionenMonatlichAnwesenheitAbwesenheit : BasisBerichtOptionen
    {

        public BerichtOptionenMonatlichAnwesenheitAbwesenheit()
        {
        }

        public DateTime Von { get; set; }
        public DateTime Bis { get; set; }
        public List<EvrolorAnAbwesenheitPresentationElement> AnAbwesenheiten { get; set; }
    }
}
