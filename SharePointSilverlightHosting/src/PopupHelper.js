// Opens Popup.html as a dialog window that edits the value of the box named targetId.
function open_modal_getsomething_passid(targetId, title, popupUrl) {
    return window.open(popupUrl + '#' + encodeURIComponent(targetId) + '|' + encodeURIComponent(title),
        '_blank', 'width=480,height=200,resizable=yes');
}
