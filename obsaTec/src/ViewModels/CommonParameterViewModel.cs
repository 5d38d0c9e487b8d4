/*
 * Keeps eight phone-number strings for a view and checks them all when the validate command runs.
 * Each setter stores its value and raises change notification under its own property name.
 * ValidatePhone passes every number through ValidateHelper.ValidatePhone and collects one message
 * for each number whose check returns error text. Each message is labelled with that number's
 * position, and all collected messages are then shown together in a single alert.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Core;
using obsaTec.Helpers;

namespace obsaTec.ViewModels
{
    public class CommonParameterViewModel : CoreViewModel
    {
        /// <summary>
        /// Backing fields for Phone1 to Phone8; each is read only through its property, and
        /// ValidatePhone reads them by position.
        /// </summary>
        private string phone1;
        private string phone2;
        private string phone3;
        private string phone4;
        private string phone5;
        private string phone6;
        private string phone7;
        private string phone8;

        public string Phone1
        {
            get { return phone1; }
            set
            {
                phone1 = value;
                raisePropertyChanged("Phone1"); 
            }
        }
        public string Phone2
        {
            get { return phone2; }
            set
            {
                phone2 = value;
                raisePropertyChanged("Phone2");
            }
        }
        public string Phone3
        {
            get { return phone3; }
            set
            {
                phone3 = value;
                raisePropertyChanged("Phone3");
            }
        }
        public string Phone4
        {
            get { return phone4; }
            set
            {
                phone4 = value;
                raisePropertyChanged("Phone4");
            }
        }
        public string Phone5
        {
            get { return phone5; }
            set
            {
                phone5 = value;
                raisePropertyChanged("Phone5");
            }
        }
        public string Phone6
        {
            get { return phone6; }
            set
            {
                phone6 = value;
                raisePropertyChanged("Phone6");
            }
        }
        public string Phone7
        {
            get { return phone7; }
            set
            {
                phone7 = value;
                raisePropertyChanged("Phone7");
            }
        }
        public string Phone8
        {
            get { return phone8; }
            set
            {
                phone8 = value;
                raisePropertyChanged("Phone8");
            }
        }

        public CommonParameterViewModel()
        {

        }

        /// <summary>
        /// The command wraps ValidatePhone through the base class's GetCommand, so it runs the same
        /// check as a direct call.
        /// </summary>
        public ICommand ValidateCommand => GetCommand(ValidatePhone);

        /// <summary>
        /// Checks the slots in fixed order from 1 to 8, so the alert lists problems in slot order,
        /// whatever order they were typed in.
        /// </summary>
        public void ValidatePhone()
        {
            // Collects one line per failing number, so a single alert can report several bad
            // numbers at once.
            var errorList = new List<string>();
            string error = ValidateHelper.ValidatePhone(Phone1);
            if (!String.IsNullOrEmpty(error))
                errorList.Add(TranslateCommon.GetString("PhoneError") + " №1: " + error);
            error = ValidateHelper.ValidatePhone(Phone2);
            if (error != "")
                errorList.Add(TranslateCommon.GetString("PhoneError") + " №2: " + error);
            error = ValidateHelper.ValidatePhone(Phone3);
            if (error != "")
                errorList.Add(TranslateCommon.GetString("PhoneError") + " №3: " + error);
            error = ValidateHelper.ValidatePhone(Phone4);
            if (error != "")
                errorList.Add(TranslateCommon.GetString("PhoneError") + " №4: " + error);
            error = ValidateHelper.ValidatePhone(Phone5);
            if (error != "")
                errorList.Add(TranslateCommon.GetString("PhoneError") + " №5: " + error);
            error = ValidateHelper.ValidatePhone(Phone6);
            if (error != "")
                errorList.Add(TranslateCommon.GetString("PhoneError") + " №6: " + error);
            error = ValidateHelper.ValidatePhone(Phone7);
            if (error != "")
                errorList.Add(TranslateCommon.GetString("PhoneError") + " №7: " + error);
            error = ValidateHelper.ValidatePhone(Phone8);
            if (error != "")
                errorList.Add(TranslateCommon.GetString("PhoneError") + " №8: " + error);

            // The alert appears only when at least one check failed, with the lines joined by
            // Environment.NewLine; when all eight pass, the method shows nothing at all.
            if (errorList.Count != 0)
                DisplayAlert(TranslateCommon.GetString("AlertError"), string.Join(Environment.NewLine, errorList),
                    "OK");
        }
    }
}
