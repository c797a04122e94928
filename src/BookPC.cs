/*
 * Shows one record at a time in a book view. InitView stores the starting record ID, draws it and
 * wires the add-saying, next and back buttons. ShowContent fills the texts and decides which
 * buttons are visible: back is hidden at ID 0, next is hidden at or past the latest record's ID,
 * and add is shown only while the record has no saying. ids tracks the record on screen, and next
 * and back redraw with ids ± 1. Adding a saying opens an InputSure prompt whose callback, AddSN,
 * checks the length, stores the text and redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class BookPC : MonoBehaviour {
        public Image bgImg;
        public Image coverImg;
        public Text eventTitle;
        public Text eventDes;
        public Text eventSN;
        public Text TimeText;
        public Button addSNBtn;
        public Button nextBtn;
        public Button backBtn;
        public Button closeBtn;
        /// <summary>
        /// ID of the record on screen. ShowContent rewrites it, and ShowNext, ShowBack and AddSN
        /// read it.
        /// </summary>
        int ids;

        void Start() {
                closeBtn.onClick.AddListener(
                        () => {
                                Destroy(gameObject);
                        }
                );
        }
        /// <summary>
        /// Every call adds another listener to each of the three buttons, so one call per instance
        /// keeps a click to a single action.
        /// </summary>
        public void InitView(int recordID) {
                ids = recordID;
                ShowContent(recordID);

                addSNBtn.onClick.AddListener(
                        () => {
                                AddSNInputField();
                        }
                        );
                nextBtn.onClick.AddListener(
                        () => {
                                ShowNext();
                        }
                );
                backBtn.onClick.AddListener(
                        () => {
                                ShowBack();
                        }
                );
        }
        void ShowContent(int recordID) {
                if (recordID == 0) {
                        backBtn.gameObject.SetActive(false);
                }else {
                        backBtn.gameObject.SetActive(true);
                }
                DbRecord dbLastRecord = UtilityFunc.LatestRecord();
                // For example, if the latest record has ids 5, next is hidden on record 5 and
                // shown on record 4.
                if (recordID >= dbLastRecord.ids) {
                        nextBtn.gameObject.SetActive(false);
                }else {
                        nextBtn.gameObject.SetActive(true);
                }
                DbRecord dbRecord = UtilityFunc.RecordByID(recordID);
                // Only an exactly empty saying brings back the add button, so a saying can be
                // written once per record.
                if (dbRecord.addSaying == string.Empty) {
                        addSNBtn.gameObject.SetActive(true);
                }else {
                        addSNBtn.gameObject.SetActive(false);
                }
                eventTitle.text = dbRecord.title;
                eventDes.text = dbRecord.des;
                eventSN.text = dbRecord.addSaying;
                TimeText.text=dbRecord.time;
                ids = recordID;
        }
        void AddSNInputField() {
                Transform viewTrans = UtilityFunc.TopViewTrans();
                Transform inputPrefab = UtilityFunc.InitPrefab("Prefabs/InputSure", viewTrans);
                InputSurePC inputSurePC = inputPrefab.GetComponent<InputSurePC>();
                inputSurePC.InitView("请在此写下的感想。(限200字以内,且以后不可修改.)", AddSN);
        }
        void AddSN(InputField inputField) {
                // A saying must be 1 to 200 characters long, counted as string.Length. Text
                // outside that range only shows a tip and leaves the prompt's text unsaved.
                if (inputField.text.Length == 0) {
                        UtilityFunc.ShowTipTextNobg("什么都没写。。。");
                        return;
                }
                if (inputField.text.Length > 200) {
                        UtilityFunc.ShowTipTextNobg("不能超过200字");
                        return;
                }
                UtilityFunc.AddSayingToRecord(inputField.text, ids);
                // The saying is stored before the redraw, so the redraw hides the add button.
                ShowContent(ids);
                UtilityFunc.ShowTipTextNobg("填写成功！");
                UtilityFunc.ClearAddThing();
        }
        void ShowNext() {
                ShowContent(ids + 1);
        }
        void ShowBack() {
                ShowContent(ids - 1);
        }
}
